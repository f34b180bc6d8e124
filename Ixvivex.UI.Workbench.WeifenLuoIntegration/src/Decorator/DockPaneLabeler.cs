/*
 * Labels DockPane nodes in the hierarchy with the pane's runtime type name and a cascade icon id.
 */
namespace Ixvivex.UI.Workbench.WeifenLuoIntegration.Decorator
{
  using Ixvivex.Core.Runtime;
  using WeifenLuo.WinFormsUI.Docking;

  internal sealed class DockPaneLabeler : LabelDecorator<DockPane>
  {
    protected override string GetName(DockPane decorated)
    {
      return decorated.GetType().Name;
    }

    protected override string GetIconId(DockPane decorated)
    {
      return "defaulticons.application_cascade.png";
    }
  }
}
