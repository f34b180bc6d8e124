/*
 * Opens a modal dialog titled Perspectives whose content is a PerspectiveDialogControl given the
 * page service, and reports success after the dialog closes.
 */
using Ixvivex.Core.Runtime;
using Ixvivex.UI.Dialogs;
using Ixvivex.UI.Workbench.Internal.Dialogs;
using Ixvivex.UI.Workbench.Internal.Resources;
using WinFormsDialog = Ixvivex.UI.WinForms.Dialogs.Dialog;

namespace Ixvivex.UI.Workbench.Internal.Commands
{
   /// <summary>
   /// A command for showing the perspective dialog.
   /// </summary>
   [ExecutableDescription(typeof(Messages), "ShowPerspectiveDialogCommandDescription")]
   internal sealed class ShowPerspectiveDialogCommand : IExecutable
   {
      private readonly IDialogFactory  m_DialogFactory;
      private readonly IPageService m_PageService;

      #region C'tor
      public ShowPerspectiveDialogCommand (IDialogFactory dialogFactory, IPageService pageService)
      {
         m_DialogFactory = dialogFactory;
         m_PageService = pageService;
      }

      #endregion

      #region IExecutable Members

      public IExecutionResult Execute (IExecutionArguments arguments)
      {
         ICustomizableDialog dialog = m_DialogFactory.CreateDialog<ICustomizableDialog>("ixvivex.ui.workbench.internal.dialogs.dialog", "perspectiveDialog");

         dialog.Title = "Perspectives";
         dialog.Buttons = new[] { ButtonType.OK, ButtonType.Help };
         // A fresh control is created for each execution, so no state carries over between runs of
         // the dialog.
         dialog.Content = new PerspectiveDialogControl(m_PageService);
         // Only OK and Help buttons are offered, and the result of ShowModal is never read, so the
         // outcome does not depend on which button closes the dialog.
         dialog.ShowModal();
         return ExecutionResult.CreateSuccess();
      }

      #endregion
   }
}
