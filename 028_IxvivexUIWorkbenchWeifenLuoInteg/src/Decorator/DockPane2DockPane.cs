namespace Ixvivex.UI.Workbench.WeifenLuoIntegration.Decorator
{
  using System;
  using System.Collections;
  using System.Collections.Generic;

  using Ixvivex.Core.Runtime;

  using WeifenLuo.WinFormsUI.Docking;


  /// <summary>
  /// Hierarchy decorator that exposes the panes nested inside a DockPane's nested panes container.
  /// </summary>
  public class DockPane2DockPane : IHierarchyDecorator
  {
    #region IHierarchyDecorator Members

    Type IHierarchyDecorator.DecoratedType
    {
      get { return typeof(DockPane); }
    }

    bool IHierarchyDecorator.CanDecorate(object element)
    {
      if (element is DockPane)
        return true;
      else
        return false;
    }

    IEnumerable IHierarchyDecorator.GetChildren(object decorated)
    {
      DockPane dockPane = decorated as DockPane;
      // Children come from NestedPanesContainer, which is the dock window or float window holding
      // this pane, so sibling panes of that container are listed here.
      return dockPane.NestedPanesContainer.NestedPanes;
    }

    bool IHierarchyDecorator.HasChildren(object decorated)
    {
      DockPane dockPane = decorated as DockPane;
      // Uses the same collection as GetChildren so the expand marker matches the children shown.
      if (dockPane.NestedPanesContainer.NestedPanes.Count > 0)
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
        return WeifenLuoIntegration.Constants.Decorators.Hierarchy.DockPane2DockPane;
      }
    }
    #endregion
  }
}
