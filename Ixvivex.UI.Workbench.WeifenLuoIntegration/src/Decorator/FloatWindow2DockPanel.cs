/*
 * Hierarchy decorator that lists a DockPanel's floating windows as its children. It decorates the
 * same type as DockWindow2DockPanel but yields FloatWindows instead of DockWindows.
 */
namespace Ixvivex.UI.Workbench.WeifenLuoIntegration.Decorator
{
  using System;
  using System.Collections;
  using System.Collections.Generic;

  using Ixvivex.Core.Runtime;

  using WeifenLuo.WinFormsUI.Docking;

  public class FloatWindow2DockPanel : IHierarchyDecorator
  {
    #region IHierarchyDecorator Members

    Type IHierarchyDecorator.DecoratedType
    {
      get { return typeof(DockPanel); }
    }

    bool IHierarchyDecorator.CanDecorate(object element)
    {
      // Accepts only DockPanel instances.
      if (element is DockPanel)
        return true;
      else
        return false;
    }

    IEnumerable IHierarchyDecorator.GetChildren(object decorated)
    {
      DockPanel decoratedDockPanel = decorated as DockPanel;
      // Returns the panel's FloatWindows collection without filtering, one child per floating
      // window.
      return decoratedDockPanel.FloatWindows;
    }

    bool IHierarchyDecorator.HasChildren(object decorated)
    {
      DockPanel decoratedDockPanel = decorated as DockPanel;
      // A panel with no floating windows reports no children, matching GetChildren.
      if (decoratedDockPanel.FloatWindows.Count > 0)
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
        return WeifenLuoIntegration.Constants.Decorators.Hierarchy.FloatWindow2DockPanel;
      }
    }
    #endregion
  }
}
