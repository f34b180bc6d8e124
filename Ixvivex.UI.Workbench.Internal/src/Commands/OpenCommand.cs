/*
 * Lets the user pick a file in an open-file dialog and hands it to the command registered for the
 * file's suffix. The file suffix configurations are fetched once from the extension registry under
 * a fixed key and then cached. ResolveFilter turns them into the dialog's filter string, and
 * TryResolveCommandId maps the chosen file's suffix to a command id. That command receives the
 * file's full path as a fileName parameter, and its status becomes this command's result. An
 * unmatched suffix yields a failure, and a dismissed dialog yields canceled by user.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Commands;
using Ixvivex.Core.Runtime.Parameterization;
using Ixvivex.UI.Dialogs;
using Ixvivex.UI.Workbench.Internal.Resources;

namespace Ixvivex.UI.Workbench.Internal.Commands
{
   /// <summary>
   /// A command that lets the user choose a file and opens it with the command registered for its suffix.
   /// </summary>
   [ExecutableDescription(typeof(Messages), "OpenCommandDescription")]
   internal class OpenCommand : IExecutable
   {
      private readonly IDialogFactory     m_DialogFactory;
      private readonly IExtensionRegistry m_ExtensionRegistry;
      private readonly ICommandService    m_CommandService;

      /// <summary>
      /// Null until SuffixConfigurationsById first runs, then filled once for the life of this
      /// command instance.
      /// </summary>
      private IDictionary<String, FileSuffixConfiguration> m_SuffixConfigurationsById;

      #region C'tor

      public OpenCommand ( IDialogFactory     dialogFactory,
                           ICommandService    commandService,
                           IExtensionRegistry registry)
      {
         m_DialogFactory   = dialogFactory;
         m_CommandService  = commandService;
         m_ExtensionRegistry = registry;
      }

      #endregion

      #region IExecutable Members

      public IExecutionResult Execute (IExecutionArguments arguments)
      {
         // Get all supported filters from the registered FileSuffixConfigurations
         String filter = ResolveFilter();
         // Create modal dialog
         IOpenFileDialog dialog = m_DialogFactory.CreateDialog<IOpenFileDialog>("ixvivex.ui.workbench.internal.dialogs.openFileDialog", this.GetType().FullName.ToLowerInvariant());
         dialog.Filter = filter;
         // FilterIndex is one-based, so the first configured filter pair is preselected, or the
         // trailing All files pair when no configuration supplies a filter.
         dialog.FilterIndex = 1;
         if (dialog.ShowModal() == DecisionRequestResult.Ok)
         {
            FileInfo fileInfo = new FileInfo(dialog.FileName);
            // FileInfo.Extension includes the dot, so the dot is dropped: report.TXT gives TXT. A
            // name without an extension gives an empty suffix, which matches only a configuration
            // whose Suffix is empty.
            String   suffix   = fileInfo.Extension.Length > 0 ? fileInfo.Extension.Remove(0, 1) : String.Empty;

            String commandId;

            if (TryResolveCommandId(suffix, out commandId))
            {
               // The opened command gets this command as its trigger and one parameter; the
               // caller's own parameters are not passed on.
               return ExecutionResult.CreateFromStatus (m_CommandService.GetCommand(commandId)
                                                                        .Execute (new CommandExecutionArguments ( arguments.SourceContext,
                                                                                                                  arguments.ActiveContexts,
                                                                                                                  new IParameter []{ new Parameter("fileName", fileInfo.FullName)},
                                                                                                                  this
                                                                                                                )
                                                                                 )
                                                      );
            }
            else
            {
               return ExecutionResult.CreateFailure("This file type is not supported.");
            }
         }
         return ExecutionResult.CreateCanceledByUser();
      }

      #endregion

      /// <summary>
      /// Returns the first configuration whose suffix matches; the comparison is ordinal
      /// and case-insensitive, so "TXT" matches "txt".
      /// </summary>
      private Boolean TryResolveCommandId (String suffix, out String commandId)
      {
        foreach (FileSuffixConfiguration configuration in SuffixConfigurationsById.Values)
         {
            if (configuration.Suffix.Equals(suffix, StringComparison.OrdinalIgnoreCase))
            {
               commandId = configuration.OpenCommandId;
               return true;
            }
         }
         // An out parameter must be assigned on every path, so a miss sets it to an empty string.
         commandId = String.Empty;
         return false;
      }

      /// <summary>
      /// Builds the filter as alternating description|pattern pairs, one pair or more per
      /// configuration that has a non-empty OpenDialogFilter.
      /// </summary>
      private String ResolveFilter ()
      {
         StringBuilder resultBuilder = new StringBuilder();

        foreach (FileSuffixConfiguration configuration in SuffixConfigurationsById.Values)
         {
            if (!String.IsNullOrEmpty(configuration.OpenDialogFilter))
            {
               // Each filter is trimmed and stripped of trailing pipes before exactly one pipe is
               // appended, so filters written with or without a closing pipe join cleanly. For
               // example, Text (*.txt)|*.txt| and Xml (*.xml)|*.xml give Text (*.txt)|*.txt|Xml
               // (*.xml)|*.xml|All files (*.*)|*.*.
               String filterPart = configuration.OpenDialogFilter.Trim().TrimEnd(new [] {'|'});
               resultBuilder.Append(filterPart);
               resultBuilder.Append("|");               
            }
         }
        // The All files pair always comes last, so the string is complete even when no
        // configuration supplies a filter.
        resultBuilder.Append("All files (*.*)|*.*");
        return resultBuilder.ToString();
      }

      private IDictionary<String, FileSuffixConfiguration> SuffixConfigurationsById
      {
         get
         {
            // The fetch is lazy: the registry is read on first use from Execute, not in the
            // constructor.
            if (m_SuffixConfigurationsById == null)
            {
               ConfigurationSupplier<FileSuffixConfiguration> configSupplier = new ConfigurationSupplier<FileSuffixConfiguration>(m_ExtensionRegistry);
               m_SuffixConfigurationsById = configSupplier.Fetch("ixvivex.ui.workbench.fileSuffixes");
            }
            return m_SuffixConfigurationsById;
         }
      }
   }
}
