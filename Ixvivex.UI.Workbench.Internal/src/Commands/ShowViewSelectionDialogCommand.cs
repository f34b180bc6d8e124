/*
 * Asks the user for a view through a ViewSelectionDialog that the dialog factory creates centered
 * on its parent. The view the dialog returns is then shown through the page service.
 */
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.UndoRedo;
using Ixvivex.UI.Dialogs;
using Ixvivex.UI.Workbench.Internal.Dialogs;
using Ixvivex.UI.Workbench.Internal.Resources;
using WinFormsDialog = Ixvivex.UI.WinForms.Dialogs.Dialog;

namespace Ixvivex.UI.Workbench.Internal.Commands
{
   /// <summary>
   /// A command for showing the view selection dialog.
   /// </summary>
   [ExecutableDescription(typeof(Messages), "ShowViewSelectionDialogCommandDescription")]
   [VisibilityTransactionContext(false)]
   internal sealed class ShowViewSelectionDialogCommand : IExecutable
   {
      private readonly IDialogFactory  m_DialogFactory;
      private readonly IPageService    m_PageService;

      #region C'tor

      public ShowViewSelectionDialogCommand (IDialogFactory dialogFactory, IPageService pageService)
      {
         m_DialogFactory = dialogFactory;
         m_PageService   = pageService;
      }

      #endregion

      #region IExecutable Members

      public IExecutionResult Execute (IExecutionArguments arguments)
      {
         // A new configuration and dialog are created on each execution, so every run starts from
         // this start position.
         IDialogConfiguration configuration = new DialogConfiguration(DialogStartPosition.CenterParent, false);
         ViewSelectionDialog viewSelectionDialog =  m_DialogFactory.CreateDialog<ViewSelectionDialog>("ixvivex.ui.workbench.internal.dialogs.viewSelectionDialog", "ViewSelection.Dialog", configuration);
         // GetView supplies the view to show. A null result leaves the page unchanged, and success
         // is reported in both cases.
         IViewPart view = viewSelectionDialog.GetView();

         if (view != null)
         {
            m_PageService.Show(view);
         }
         return ExecutionResult.CreateSuccess();
      }

      #endregion
   }
}
