namespace Ixvivex.UI.Workbench.WeifenLuoIntegration.Decorator
{
  using System;
  using System.Collections;
  using System.Collections.Generic;

  using Ixvivex.Core.Runtime;

  using WeifenLuo.WinFormsUI.Docking;


  /// <summary>
  /// Hierarchy decorator for a DockPane. A pane holds no nested panes of its own, so it lists no
  /// child panes.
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
      // NestedPanesContainer is the dock window or float window holding this pane; its panes are
      // this pane and its siblings, so none of them are listed as children here.
      return new DockPane[0];
    }

    bool IHierarchyDecorator.HasChildren(object decorated)
    {
      DockPane dockPane = decorated as DockPane;
      // Matches GetChildren so the expand marker matches the children shown.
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
