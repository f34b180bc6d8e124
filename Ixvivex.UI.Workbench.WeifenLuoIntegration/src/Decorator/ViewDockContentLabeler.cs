/*
 * Labels ViewDockContent nodes with the type name of the hosted view's widget, or a fixed marker
 * for DummyDockContent, plus a user-control icon id.
 */
namespace Ixvivex.UI.Workbench.WeifenLuoIntegration.Decorator
{
  using System;
  using System.Globalization;
  using Ixvivex.Core.Runtime;

  internal sealed class ViewDockContentLabeler : LabelDecorator<ViewDockContent>
  {
    protected override bool CanDecorate(object decorated)
    {
      return base.CanDecorate(decorated);
    }

    protected override string GetName(ViewDockContent decorated)
    {
      // Dummy contents are checked first and get the "---Dummy---" label without reading ViewPart.
      if (decorated is DummyDockContent)
      {
        return "---Dummy---";
      }
      else
      {
        return String.Format(CultureInfo.InvariantCulture, "View: {0}", decorated.ViewPart.Widget.GetType().Name);
      }
    }

    protected override string GetIconId(ViewDockContent decorated)
    {
      return "defaulticons.usercontrol.png";
    }
  }
}
