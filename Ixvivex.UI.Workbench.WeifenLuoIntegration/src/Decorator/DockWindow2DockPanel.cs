/*
 * Hierarchy decorator that lists a DockPanel's dock windows as its children, giving the first
 * level below the panel in the layout tree.
 */
namespace Ixvivex.UI.Workbench.WeifenLuoIntegration.Decorator
{
  using System;
  using System.Collections;
  using System.Collections.Generic;

  using Ixvivex.Core.Runtime;

  using WeifenLuo.WinFormsUI.Docking;


  public class DockWindow2DockPanel : IHierarchyDecorator
  {
    #region IHierarchyDecorator Members

    Type IHierarchyDecorator.DecoratedType
    {
      get { return typeof(DockPanel); }
    }

    bool IHierarchyDecorator.CanDecorate(object element)
    {
      // Accepts DockPanel instances only. FloatWindow2DockPanel accepts the same type but yields
      // the floating windows instead.
      if (element is DockPanel)
        return true;
      else
        return false;
    }

    IEnumerable IHierarchyDecorator.GetChildren(object decorated)
    {
      DockPanel decoratedDockPanel = decorated as DockPanel;
      // DockWindows is returned as it is, one child per dock window.
      return decoratedDockPanel.DockWindows;
    }

    bool IHierarchyDecorator.HasChildren(object decorated)
    {
      DockPanel decoratedDockPanel = decorated as DockPanel;
      // No dock windows means no children, in step with GetChildren.
      if (decoratedDockPanel.DockWindows.Count > 0)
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
        return WeifenLuoIntegration.Constants.Decorators.Hierarchy.DockWindow2DockPanel;
      }
    }
    #endregion
  }
}
