/*
 * Hierarchy decorator that lists a DockPane's dock contents as its children, so a tree of the
 * docking layout can step from a pane to the contents it hosts.
 */
namespace Ixvivex.UI.Workbench.WeifenLuoIntegration.Decorator
{
  using System;
  using System.Collections;
  using System.Collections.Generic;

  using Ixvivex.Core.Runtime;

  using WeifenLuo.WinFormsUI.Docking;

  public class DockContent2DockPane : IHierarchyDecorator
  {
    #region IHierarchyDecorator Members

    Type IHierarchyDecorator.DecoratedType
    {
      get { return typeof(DockPane); }
    }

    bool IHierarchyDecorator.CanDecorate(object element)
    {
      // Only DockPane instances are accepted, matching DecoratedType.
      if (element is DockPane)
        return true;
      else
        return false;
    }

    IEnumerable IHierarchyDecorator.GetChildren(object decorated)
    {
      DockPane dockPane = decorated as DockPane;

      // Hands back the pane's Contents collection as it is, with no filtering here.
      return dockPane.Contents;
    }

    bool IHierarchyDecorator.HasChildren(object decorated)
    {
      DockPane dockPane = decorated as DockPane;
      // An empty pane reports no children, which keeps the expand marker in line with GetChildren.
      if (dockPane.Contents.Count > 0)
        return true;
      else
        return false;
    }

    #endregion


    #region IRuntimePart Members

    String IIdentifiable<String>.Id
    {
      get
      {
        return WeifenLuoIntegration.Constants.Decorators.Hierarchy.DockContent2DockPane;
      }
    }

    #endregion
  }
}
