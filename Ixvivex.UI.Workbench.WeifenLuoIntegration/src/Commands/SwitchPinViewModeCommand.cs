/*
 * Toggles the selected view between pinned docking and auto-hide on the same edge. It finds the
 * dock content that hosts the view's widget and flips that content's DockHandler.DockState.
 */
namespace Ixvivex.UI.Workbench.WeifenLuoIntegration.Commands
{
  using System.Windows.Forms;
  using Ixvivex.Core.Runtime;
  using WeifenLuo.WinFormsUI.Docking;
  using Ixvivex.UI.Workbench.WeifenLuoIntegration.Properties;


  [ExecutableDescription(typeof(Resources), "SwitchPinViewModeCommandDescription")]
  public class SwitchPinViewModeCommand : IExecutable
  {
    private readonly IPageService m_PageService;

    public SwitchPinViewModeCommand(IPageService pageSvc)
    {
      m_PageService = pageSvc;
    }

    #region IExecutable Members

    public IExecutionResult Execute(IExecutionArguments arguments)
    {
      // Selections that are not view parts are left unchanged and still report success.
      if (m_PageService.SelectedPart is IViewPart)
      {
        IWorkbenchPart part = m_PageService.SelectedPart;
        IDockContent content = null;
        // Walks up from the widget's parent and stops at the first control that is dock content,
        // or at the top of the chain.
        for (Control c = part.Widget.Parent; content == null && c != null; c = c.Parent)
        {
          content = c as IDockContent;
        }
        if (content == null)
        {
          // Reached when no ancestor of the widget implements IDockContent, so there is nothing to
          // pin or unpin.
          return ExecutionResult.CreateFailure("No content.");
        }
        // Each docked edge maps to its auto-hide twin and back, so DockLeft becomes
        // DockLeftAutoHide. Document, Float and other states match no case and stay as they are.
        switch (content.DockHandler.DockState)
        {
          case DockState.DockLeft:
            content.DockHandler.DockState = DockState.DockLeftAutoHide;
            break;
          case DockState.DockRight:
            content.DockHandler.DockState = DockState.DockRightAutoHide;
            break;
          case DockState.DockTop:
            content.DockHandler.DockState = DockState.DockTopAutoHide;
            break;
          case DockState.DockBottom:
            content.DockHandler.DockState = DockState.DockBottomAutoHide;
            break;
          case DockState.DockLeftAutoHide:
            content.DockHandler.DockState = DockState.DockLeft;
            break;
          case DockState.DockRightAutoHide:
            content.DockHandler.DockState = DockState.DockRight;
            break;
          case DockState.DockTopAutoHide:
            content.DockHandler.DockState = DockState.DockTop;
            break;
          case DockState.DockBottomAutoHide:
            content.DockHandler.DockState = DockState.DockBottom;
            break;
        }
      }

      return ExecutionResult.CreateSuccess();
    }

    #endregion

  }
}
