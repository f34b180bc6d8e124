/*
 * Labels DockWindow nodes with the window's type name and its dock state, giving names such as
 * "DockWindow (DockLeft)", plus a form icon id.
 */
namespace Ixvivex.UI.Workbench.WeifenLuoIntegration.Decorator
{
  using Ixvivex.Core.Runtime;
  using WeifenLuo.WinFormsUI.Docking;

  internal sealed class DockWindowLabeler : LabelDecorator<DockWindow>
  {
    protected override string GetName(DockWindow decorated)
    {
      return decorated.GetType().Name + " (" + decorated.DockState.ToString() + ")";
    }

    protected override string GetIconId(DockWindow decorated)
    {
      return "defaulticons.application_form.png";
    }
  }
}
