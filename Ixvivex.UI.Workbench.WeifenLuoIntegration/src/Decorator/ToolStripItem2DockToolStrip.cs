/*
 * Hierarchy decorator that lists the items of a DockToolStrip as its children.
 */
namespace Ixvivex.UI.Workbench.WeifenLuoIntegration.Decorator
{
  using System;
  using System.Collections;
  using Ixvivex.Core.Runtime;

  internal class ToolStripItem2DockToolStrip : IHierarchyDecorator
  {
    public bool CanDecorate(object decorated)
    {
      return decorated is DockToolStrip;
    }

    public Type DecoratedType
    {
      get { return typeof(DockToolStrip); }
    }

    public IEnumerable GetChildren(object decorated)
    {
      // Items is the strip's item collection, returned as it is, so each item becomes one child
      // node.
      return (decorated as DockToolStrip).Items;
    }

    public bool HasChildren(object decorated)
    {
      // An empty strip reports no children.
      return (decorated as DockToolStrip).Items.Count > 0;
    }

    public string Id
    {
      get
      {
        return WeifenLuoIntegration.Constants.Decorators.Hierarchy.ToolStripItem2DockToolStrip;
      }
    }
  }
}
