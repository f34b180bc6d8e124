using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Vellalia.Shared.FileHandling.Exceptions;
using Vellalia.Shared.FileHandling.UniversalFiles;
using log4net;

namespace Vellalia.Shared.FileHandling.Storages.LocalDrive
{
  internal class StorageLocalController : StorageControllerBase
  {
    // ----------
    // ATTRIBUTES
    // ----------

    // add log4net ILog instance
    readonly Lazy<ILog> m_Log = new Lazy<ILog>(() => LogManager.GetLogger("StorageLocalController"));

    // -----------
    // CONSTRUCTOR
    // -----------
    #region Constructor

    StorageLocalController()
    {
      // requires async construction via factory 
    }

    /// <summary>
    /// The constructor is private, so every instance comes from here with its model already
    /// initialized.
    /// </summary>
    public static async Task<StorageLocalController> Create(StorageConfiguration storageConfiguration,
      ImageHandler imageHandler)
    {
      StorageLocalController controller = new StorageLocalController();
      await controller.InitializeModel(new StorageLocalModel(storageConfiguration, imageHandler));

      return controller;
    }

    #endregion Constructor

    // --------------
    // INTERFACE CALL
    // --------------

    /// <summary>
    /// Used on INavigationService.ShowFolderOfFileByPathAsync by MainWindowViewModel and ImageSelectionWindowViewModel
    /// </summary>
    /// <param name="file"></param>
    /// <returns>true if file could be handled by this controller and THE ITEM IS NOW ACTIVE and UpdateView could be successfully executed</returns>
    public override async Task<bool> TryNavigateToFolderOfFileAsync(IUniversalFile file)
    {
      // try cast file to UniversalFileLocal
      if(!(file is UniversalFileLocal localFile))
        return false;
      
      // set identified folder as current, if it not already was current
      try
      {
        // A file path is passed directly; the model itself switches to the file's containing
        // folder.
        if (await StorageModel.SetCurrentFolderByPath(localFile.FullPath) == null)
          return false;
      }
      catch (UniversalFileNotFoundException)
      {
        // A missing target gives false instead of an exception; other exceptions still reach the
        // caller.
        return false;
      }

      return true;
    }

    /// <summary>
    /// Used by TryNavigateToFolderOfPath by ImageSelectionWindowViewModel
    /// </summary>
    /// <param name="path">the path to file or directory</param>
    /// <returns>true if file or directory could be found and ActiveController.StorageModel.SetCurrentFolderByPath could be successfully executed, otherwise returns false</returns>
    public override async Task<bool> TryNavigateToFolderUsingPathAsync(string path)
    {
      // set identified folder as current, if it not already was current
      try
      {
        if (await StorageModel.SetCurrentFolderByPath(path) == null)
          return false;
      }
      catch (UniversalFileNotFoundException)
      {
        return false;
      }

      return true;
    }

    public override async Task<Task> GetReactivationTaskAsync(CancellationToken token)
    {
      await Task.CompletedTask;     // to supress warning of missing await for an async call

      // An account stored for this root path takes priority; otherwise the root path itself serves
      // as the account.
      bool tokenFeasible = AccountHandler.TryGetAccount(StorageModel.StorageType, StorageModel.RootPath, out object account);

      return ReactivateWithAccount(tokenFeasible ? account : StorageModel.RootPath, false, token);      // local does not need access token
    }

    public override System.Collections.Generic.IList<IStorageController> GetAllSimilarControllers(System.Collections.Generic.IList<IStorageController> allControllers)
    {
      // local controller are having a unique root path which cannot occur several times
      return new System.Collections.Generic.List<IStorageController> { this };
    }

    public override StorageConfiguration ProvideStorageConfiguration()
    {
      StorageType storageType = StorageModel.StorageType;
      StorageSubType subType = StorageModel.SubType;
      string ownerId = StorageModel.OwnerId;
      string ownerAccountName = StorageModel.OwnerAccountName;
      string rootPath = StorageModel.RootPath;
      // Saves the folder that is open now, so a restored storage opens where it was left, and uses
      // the initial path when no folder is open yet.
      string initialPath = StorageModel.CurrentFolder?.Path ?? StorageModel.InitialPath;
      string name = StorageModel.Name;

      return new StorageConfiguration(storageType, subType, ownerId, ownerAccountName, rootPath, initialPath, name);
    }

    public override bool CanHandlePath(string path)
    {
      bool canHandle = false;

      // check for invalid arguments
      if (string.IsNullOrEmpty(path))
        return false;

      try
      {
        // check if path might be a unique identifier
        if (UniversalItemLocalHelper.ParseIdentifier(path, out string fullPath, out string rootPath))
          canHandle = (!string.IsNullOrEmpty(rootPath) && rootPath == StorageModel.RootPath) || PathIsIncluded(fullPath);
        else if (Directory.Exists(path))
          canHandle = PathIsIncluded(path);
      }
      catch
      {
        // pass, irrelevant since this controller cannot handle it (or at least TryNavigateToFolderOfPathAsync will return false when the parameter path cannot be found somewhere)
      }

      return canHandle;
    }

    public override bool CanHandleFile(IUniversalFile fileToHandle)
    {
      bool canHandle = false;

      if (fileToHandle is UniversalFileLocal localFile)
        canHandle = CanHandlePath(localFile.GetIdentifier());

      return canHandle;
    }

    public override async Task TryRemoveConnectedAccount()
    {
      await Task.CompletedTask;  // to supress warning of missing await for an async call

      AccountHandler.TryRemoveAccount(StorageType.Local, StorageModel.RootPath);
    }

    // -------
    // HELPERS
    // -------

    private bool PathIsIncluded(string path)
    {
      return PathIsIncluded(StorageModel.RootPath, path);
    }

    /// <summary>
    /// Walks up from pathInner one parent at a time and compares each level with pathOuter,
    /// ignoring case. Example: "C:\a\b" lies inside "C:\a" but not inside "C:\ab".
    /// </summary>
    internal static bool PathIsIncluded(string pathOuter, string pathInner)
    {
      bool isIncluded = false;

      DirectoryInfo innerDirectoryInfo = new DirectoryInfo(pathInner);
      DirectoryInfo rootDirectoryInfo = new DirectoryInfo(pathOuter);

      // check for root path, if in stop search
      do
      {
        // FullName normalises both sides, so relative paths and ones with ".." compare by their
        // resolved form.
        if (string.Equals(innerDirectoryInfo.FullName, rootDirectoryInfo.FullName, System.StringComparison.InvariantCultureIgnoreCase))
          isIncluded = true;
        else
          innerDirectoryInfo = innerDirectoryInfo.Parent;
      }
      while (!isIncluded && innerDirectoryInfo != null);   // if not root and not included returns null

      return isIncluded;
    }

    private protected override async Task<bool> LiveCheckFileExistsAsync(string fileName)
    {
      await Task.CompletedTask;  // to supress warning of missing await for an async call

      // Checks only the folder that is open now, and expects CurrentFolder to be set.
      return File.Exists(Path.Combine(StorageModel.CurrentFolder.Path, fileName));
    }
  }
}
