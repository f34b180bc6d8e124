/*
 * Labels DockPanelPage nodes with the IPage interface name followed by the page's runtime type
 * name, plus a green page icon id.
 */
namespace Ixvivex.UI.Workbench.WeifenLuoIntegration.Decorator
{
  using System;
  using System.Globalization;

  using Ixvivex.Core.Runtime;
  using WeifenLuo.WinFormsUI.Docking;

  internal sealed class DockPanelPageLabeler : LabelDecorator<DockPanelPage>
  {
    protected override string GetName(DockPanelPage decorated)
    {
      // For a plain DockPanelPage this gives "IPage: DockPanelPage".
      return String.Format(CultureInfo.InvariantCulture, "{0}: {1}", typeof(IPage).Name, decorated.GetType().Name);
    }

    protected override string GetIconId(DockPanelPage decorated)
    {
      return "defaulticons.page_green.png";
    }
  }
}
