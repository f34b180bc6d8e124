/*
 * Shows a message box listing the current page's dock windows, each with its dock state, its
 * position in DockSpace.DockWindows and its index in DockSpace.Controls, which WinForms treats as
 * z-order with 0 on top.
 */
namespace Ixvivex.UI.Workbench.WeifenLuoIntegration.Commands
{
  using System;
  using System.Windows.Forms;
  using Ixvivex.Core.Runtime;
  using WeifenLuo.WinFormsUI.Docking;
  using Ixvivex.UI.Workbench.WeifenLuoIntegration.Properties;


  [ExecutableDescription(typeof(Resources), "PageInfoCommandDescription")]
  public class PageInfoCommand : IExecutable
  {
    private readonly IPageService m_PageService;

    public PageInfoCommand(IPageService pageSvc)
    {
      m_PageService = pageSvc;
    }

    #region IExecutable Members

    public IExecutionResult Execute(IExecutionArguments arguments)
    {
      DockPanelPage page = m_PageService.CurrentPage as DockPanelPage;
      string msg = string.Empty;
      msg += "DockWindow (Index) : ZOrderIndex\n";
      // A line such as "DockLeft (1) : 3" means the second dock window is fourth in the control
      // stack.
      foreach (DockWindow w in page.DockSpace.DockWindows)
      {
        msg += String.Format("{0} ({1}) : {2} \n", w.DockState.ToString(), page.DockSpace.DockWindows.IndexOf(w), page.DockSpace.Controls.IndexOf(w));
      }
      MessageBox.Show(msg);
      return ExecutionResult.CreateSuccess();
    }

    #endregion
  }
}
