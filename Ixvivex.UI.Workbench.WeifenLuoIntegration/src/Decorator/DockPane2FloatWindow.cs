/*
 * Hierarchy decorator that lists the nested panes of a FloatWindow as its children. It is the
 * floating-window counterpart of DockPane2DockWindow.
 */
namespace Ixvivex.UI.Workbench.WeifenLuoIntegration.Decorator
{
  using System;
  using System.Collections;
  using System.Collections.Generic;

  using Ixvivex.Core.Runtime;

  using WeifenLuo.WinFormsUI.Docking;
  public class DockPane2FloatWindow : IHierarchyDecorator
  {
    #region IHierarchyDecorator Members

    Type IHierarchyDecorator.DecoratedType
    {
      get { return typeof(FloatWindow); }
    }

    bool IHierarchyDecorator.CanDecorate(object element)
    {
      // Accepts only FloatWindow instances, matching DecoratedType.
      if (element is FloatWindow)
        return true;
      else
        return false;
    }

    IEnumerable IHierarchyDecorator.GetChildren(object decorated)
    {
      FloatWindow decoratedFloatPanel = decorated as FloatWindow;
      // Hands back NestedPanes unfiltered, so each pane in the floating window becomes one child
      // node.
      return decoratedFloatPanel.NestedPanes;
    }

    bool IHierarchyDecorator.HasChildren(object decorated)
    {
      FloatWindow decoratedFloatPanel = decorated as FloatWindow;
      // Zero nested panes means no children, consistent with GetChildren.
      if (decoratedFloatPanel.NestedPanes.Count > 0)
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
        return WeifenLuoIntegration.Constants.Decorators.Hierarchy.DockPane2FloatWindow;
      }
    }

    #endregion
  }
}
