/*
 * Hierarchy decorator that lists the nested panes of a DockWindow as its children, forming the
 * level between a panel's dock windows and the panes that hold contents.
 */
namespace Ixvivex.UI.Workbench.WeifenLuoIntegration.Decorator
{
  using System;
  using System.Collections;
  using System.Collections.Generic;

  using Ixvivex.Core.Runtime;

  using WeifenLuo.WinFormsUI.Docking;

  public class DockPane2DockWindow : IHierarchyDecorator
  {
    #region IHierarchyDecorator Members

    Type IHierarchyDecorator.DecoratedType
    {
      get { return typeof(DockWindow); }
    }

    bool IHierarchyDecorator.CanDecorate(object element)
    {
      // Accepts only DockWindow instances, matching DecoratedType.
      if (element is DockWindow)
        return true;
      else
        return false;
    }

    IEnumerable IHierarchyDecorator.GetChildren(object decorated)
    {
      DockWindow decoratedDockWindow = decorated as DockWindow;
      // The NestedPanes collection is returned without filtering, one child per pane.
      return decoratedDockWindow.NestedPanes;
    }

    bool IHierarchyDecorator.HasChildren(object decorated)
    {
      DockWindow decoratedDockPanel = decorated as DockWindow;
      // A window with no nested panes reports no children, consistent with GetChildren.
      if (decoratedDockPanel.NestedPanes.Count > 0)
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
        return WeifenLuoIntegration.Constants.Decorators.Hierarchy.DockPane2DockWindow;
      }
    }

    #endregion
  }
}
