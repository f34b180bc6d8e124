/*
 * Labels FloatWindow nodes with the window's runtime type name and an icon id that differs from
 * the docked window's form icon.
 */
namespace Ixvivex.UI.Workbench.WeifenLuoIntegration.Decorator
{
  using Ixvivex.Core.Runtime;
  using WeifenLuo.WinFormsUI.Docking;

  internal sealed class FloatWindowLabeler : LabelDecorator<FloatWindow>
  {
    protected override string GetName(FloatWindow decorated)
    {
      return decorated.GetType().Name;
    }

    protected override string GetIconId(FloatWindow decorated)
    {
      return "defaulticons.application_form_add.png";
    }
  }
}
