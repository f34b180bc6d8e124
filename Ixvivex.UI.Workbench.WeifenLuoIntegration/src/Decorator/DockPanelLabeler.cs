/*
 * Labels DockPanel nodes with the panel's runtime type name, so subclasses show their own name,
 * and a layout icon id.
 */
namespace Ixvivex.UI.Workbench.WeifenLuoIntegration.Decorator
{
  using Ixvivex.Core.Runtime;
  using WeifenLuo.WinFormsUI.Docking;

  internal sealed class DockPanelLabeler : LabelDecorator<DockPanel>
  {
    protected override string GetName(DockPanel decorated)
    {
      return decorated.GetType().Name;
    }

    protected override string GetIconId(DockPanel decorated)
    {
      return "defaulticons.layout.png";
    }
  }
}
