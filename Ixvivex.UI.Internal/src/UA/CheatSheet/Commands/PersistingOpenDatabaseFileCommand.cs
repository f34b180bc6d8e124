/*
 * Opens a database file chosen through a file dialog and records it in the recently opened files
 * list. TryGetFileName shows the dialog again while the chosen file is locked. For an accepted
 * file it stores the folder in preferences, then builds a RecentFileEntry and hands it to the
 * recent files service. The entry holds the file name, the full path, a start-page command and
 * that command's arguments. The base OpenDatabaseFileCommand receives every other dependency.
 */
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Commands;
using Ixvivex.Core.Runtime.Preference;
using Ixvivex.Persistence;
using Ixvivex.Persistence.UI.Commands;
using Ixvivex.UI.Dialogs;
using Ixvivex.UI.Internal.Resources;
using Ixvivex.UI.UA.CheatSheet;

namespace Ixvivex.UI.Internal.UA.CheatSheet.Commands
{
  /// <summary>
  /// This command opens a database file and adds the opened file to the recently opened files.
  /// </summary>
  [ExecutableDescription(typeof(Messages), "PersistingOpenDatabaseFileCommandDescription")]
  internal abstract class PersistingOpenDatabaseFileCommand : OpenDatabaseFileCommand
  {
    protected PersistingOpenDatabaseFileCommand(IPersistenceService persistenceService, IPreferenceService preferenceService, ICommandService commandService, IDialogFactory dialogFactory, ILabelDecoratorService labelDecoratorService, IObjectBuilderService objectBuilderService, IProgressService progressService, IProduct product, ILogProvider logProvider, IRecentFilesService recentFilesService, ICreateNHibernateStoreConfiguration createNHibernateStoreConfiguration)
      : base(persistenceService, preferenceService, commandService, dialogFactory, labelDecoratorService, objectBuilderService, progressService, product, logProvider, createNHibernateStoreConfiguration)
    {
      m_RecentFilesService = recentFilesService;
    }

    /// <summary>
    /// Implements try getting the file name to load the patterns from.
    /// </summary>
    /// <param name="argument">The argument.</param>
    /// <param name="qualifiedFilename">The qualified filename.</param>
    /// <returns></returns>
    protected override bool TryGetFileName(IExecutionArguments argument, out string qualifiedFilename)
    {
      bool showDialog;
      var helper = new Persistence.Internal.LockFileHelper();
      // The dialog is created once and reused on each pass of the loop, so its settings hold
      // across retries.
      IOpenFileDialog dialog = CreateFileDialog<IOpenFileDialog>("ixvivex.ui.workbench.internal.dialogs.openFileDialog", CommandId,
                                                                 string.Format("Open {0}", Persistence.PersistenceConfigurableSettings.GetDatabaseSynonymForGui));

      dialog.InitialDirectory = GetValidPath();

      // The loop repeats only when a locked file was picked. Cancel leaves showDialog true and
      // exits with an empty name, and an accepted unlocked file exits with its path.
      do
      {
        showDialog = true;
        // Cleared on each pass so that a Cancel after a locked pick does not return the locked
        // file's name.
        qualifiedFilename = string.Empty;

        if (dialog.ShowModal() == DecisionRequestResult.Ok)
        {
          qualifiedFilename = dialog.FileName;
          if (helper.IsFileLocked(qualifiedFilename))
          {
            showDialog = false;
            ShowStoreIsLockedDialog(qualifiedFilename);
          }
          else
          {
            // Remembers the folder of the accepted file; a locked pick never reaches this line.
            StorePathInPreferences(new System.IO.FileInfo(qualifiedFilename).DirectoryName);
          }
        }
      } while (showDialog == false);

      if (!string.IsNullOrEmpty(qualifiedFilename))
      {
        var arguments = new System.Collections.Generic.Dictionary<string, string>();
        var fileInfo = new System.IO.FileInfo(qualifiedFilename);
        arguments.Add("filename", fileInfo.Name);
        arguments.Add("location", fileInfo.DirectoryName);
        arguments.Add("lastAccessed", System.DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture));
        arguments.Add("command", "command://starterKits.DynamicStartPage.showFileInfoCommand");
        // The entry's location is the full path, while the arguments split it into name and folder
        // for the start-page command.
        IRecentFileEntry recentFileData = new RecentFileEntry(fileInfo.Name, qualifiedFilename, "command://starterKits.DynamicStartPage.showFileInfoCommand", arguments);
        m_RecentFilesService.Add(recentFileData);
      }
      // True only when the user accepted a file that was not locked.
      return !string.IsNullOrEmpty(qualifiedFilename);
    }

    
    private readonly IRecentFilesService m_RecentFilesService;
  }
}
