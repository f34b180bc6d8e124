/*
 * Hierarchy decorator registered under a literal id that accepts layout providers but offers no
 * way to list children.
 */
namespace Ixvivex.UI.Workbench.WeifenLuoIntegration.Decorator
{
  using System;
  using System.Collections;
  using Ixvivex.Core.Runtime;

  internal class HiddenContentsToDockPanel : IHierarchyDecorator
  {
    public Type DecoratedType
    {
      get { return typeof(IPageLayoutProvider); }
    }

    public bool CanDecorate(object decorated)
    {
      // DecoratedType names the IPageLayoutProvider interface, but only the
      // DockPanelLayoutProvider implementation passes this check.
      return decorated is DockPanelLayoutProvider;
    }

    public IEnumerable GetChildren(object decorated)
    {
      // Both child queries throw NotSupportedException, so a caller gets an exception rather than
      // a list.
      throw new NotSupportedException();
    }

    public bool HasChildren(object decorated)
    {
      throw new NotSupportedException();
    }

    public string Id
    {
      get { return "weifenluointegration.currentpage.hiddencontents"; }
    }
  }
}
