/*
 * Shows a modal OK/Cancel dialog whose content is a NewDialog built by the object builder. When
 * the user confirms with an item selected, it runs the command that item names. The item's Tag
 * carries a NewItemConfiguration whose CommandId is looked up in the command service. That command
 * is executed with the caller's source context, active contexts, parameters and trigger. Any other
 * outcome is reported as canceled by the user.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Commands;
using Ixvivex.Core.Runtime.Globalization;
using Ixvivex.UI.Dialogs;
using Ixvivex.UI.Workbench.Internal.Views;

using WinFormsDialog = Ixvivex.UI.WinForms.Dialogs.Dialog;

namespace Ixvivex.UI.Workbench.Internal.Commands
{
   internal sealed class NewDialogCommand : IExecutable
   {
      private readonly IObjectBuilderService m_BuilderService;
      private readonly IDialogFactory        m_DialogFactory;
      private readonly ICommandService       m_CommandService;
      private readonly IGlobalizationService m_GlobalizationService;

      private const String NewDialogTitleId = "{translate::newDialog.title}";

      #region C'tor

      public NewDialogCommand (IDialogFactory dialogFactory, ICommandService commandService,
                               IObjectBuilderService builderService,
                               IGlobalizationService globalizationService)
      {
         m_DialogFactory       = dialogFactory;
         m_GlobalizationService = globalizationService;
         m_BuilderService      = builderService;
         m_CommandService      = commandService;
      }

      #endregion

      #region IExecutable Members

      public IExecutionResult Execute (IExecutionArguments arguments)
      {
         // Create modal dialog
         ICustomizableDialog dialog = m_DialogFactory.CreateDialog<ICustomizableDialog>("ixvivex.ui.workbench.internal.dialogs.dialog", "newDialog");
         dialog.Title  = I18N.GetTranslatedString(NewDialogTitleId, m_GlobalizationService);
         dialog.Buttons = new[] { ButtonType.OK, ButtonType.Cancel };

         // BuildTransient creates a new view for each execution; below it is reached again through
         // dialog.Content rather than through this local.
         NewDialog newDialog = m_BuilderService.BuildTransient<NewDialog>(typeof(NewDialog));
         dialog.Content = newDialog;
         ((WinFormsDialog)dialog).Size = new Size(500, 300);

         // Closing with Cancel, or with OK while nothing is selected in the list, falls through to
         // the canceled-by-user result.
         if ((DecisionRequestResult.Ok).Equals(dialog.ShowModal()))
         {
            // Immediately return when there is nothing we can execute.
            ListView listView = ((NewDialog)dialog.Content).m_ListView;
            if (listView.SelectedItems.Count > 0)
            {
               // Only the first selected item counts, and its Tag must be a NewItemConfiguration
               // or the cast throws.
               string commandId = ((NewItemConfiguration)listView.SelectedItems[0].Tag).CommandId;
               // The inner command's own result is discarded; success is reported once it returns.
               m_CommandService.GetCommand(commandId).Execute(new CommandExecutionArguments(arguments.SourceContext, arguments.ActiveContexts, arguments.Parameters, arguments.Trigger));
               return ExecutionResult.CreateSuccess();
            }
         }
         return ExecutionResult.CreateCanceledByUser();
      }

      #endregion
   }
}
