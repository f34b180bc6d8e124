/*
 * Hierarchy decorator that makes the rows of a WinForms ToolStripPanel its children. Those
 * ToolStripPanelRow objects are the type that DockToolStrip2ToolStripPanelRow decorates.
 */
namespace Ixvivex.UI.Workbench.WeifenLuoIntegration.Decorator
{
  using System;
  using System.Collections;
  using System.Windows.Forms;

  using Ixvivex.Core.Runtime;

  /// <summary>
  /// Decorator that decorates a toolstrip panel to provide its hierarchical structure.
  /// </summary>
  public class ToolStripRow2ToolStripPanel : IHierarchyDecorator
  {
    #region IHierarchyDecorator Members

    System.Type IHierarchyDecorator.DecoratedType
    {
      get { return typeof(ToolStripPanel); }
    }

    bool IHierarchyDecorator.CanDecorate(object element)
    {
      return element is ToolStripPanel;
    }

    IEnumerable IHierarchyDecorator.GetChildren(object decorated)
    {
      // ToolStripPanel.Rows is an array of ToolStripPanelRow, returned as it is.
      return (decorated as ToolStripPanel).Rows;
    }

    bool IHierarchyDecorator.HasChildren(object decorated)
    {
      // Length is used because Rows is an array, so a panel without rows has no children.
      return (decorated as ToolStripPanel).Rows.Length > 0;
    }

    #endregion IHierarchyDecorator Members

    #region IRuntimePart Members

    String IIdentifiable<String>.Id
    {
      get { return WeifenLuoIntegration.Constants.Decorators.Hierarchy.ToolStripRow2ToolStripPanel; }
    }

    #endregion IRuntimePart Members
  }
}
