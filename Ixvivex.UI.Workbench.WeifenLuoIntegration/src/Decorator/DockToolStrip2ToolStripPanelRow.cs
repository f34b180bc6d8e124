/*
 * Hierarchy decorator that makes the controls of a WinForms ToolStripPanelRow its children. This
 * is the step below the rows listed by ToolStripRow2ToolStripPanel.
 */
namespace Ixvivex.UI.Workbench.WeifenLuoIntegration.Decorator
{
  using System;
  using System.Collections;
  using System.Windows.Forms;

  using Ixvivex.Core.Runtime;

  /// <summary>
  /// Decorator that decorates a dock tool strip panel row to provide its hierarchical structure.
  /// </summary>
  public class DockToolStrip2ToolStripPanelRow : IHierarchyDecorator
  {
    #region IHierarchyDecorator Members

    System.Type IHierarchyDecorator.DecoratedType
    {
      get { return typeof(ToolStripPanelRow); }
    }

    bool IHierarchyDecorator.CanDecorate(object element)
    {
      // Only ToolStripPanelRow instances are accepted.
      return element is ToolStripPanelRow;
    }

    IEnumerable IHierarchyDecorator.GetChildren(object decorated)
    {
      // ToolStripPanelRow.Controls is an array of the controls placed in the row, and it is
      // returned as it is.
      return (decorated as ToolStripPanelRow).Controls;
    }

    bool IHierarchyDecorator.HasChildren(object decorated)
    {
      // Uses Length because Controls is an array, so an empty row reports no children.
      return (decorated as ToolStripPanelRow).Controls.Length > 0;
    }

    #endregion IHierarchyDecorator Members

    #region IRuntimePart Members

    String IIdentifiable<String>.Id
    {
      get { return WeifenLuoIntegration.Constants.Decorators.Hierarchy.DockToolStrip2ToolStripPanelRow; }
    }

    #endregion IRuntimePart Members
  }
}
