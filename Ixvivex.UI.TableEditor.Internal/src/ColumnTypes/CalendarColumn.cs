/*
 * Defines a grid column whose cells use a calendar cell template, so the table editor can handle
 * it as an ITableEditorColumn. TypeId, PropertyRef and AutoSizeMode are only stored here, and the
 * interface's Name, HeaderText and ToolTipText pass through to the column's own properties.
 */
using System.Windows.Forms;

namespace Ixvivex.UI.TableEditor.Internal.ColumnTypes
{
  internal class CalendarColumn : DataGridViewColumn, ITableEditorColumn
  {
	  /// <summary>
	  /// The new CalendarCell given to the base constructor becomes the cell template, which the
	  /// grid clones for every row of this column.
	  /// </summary>
	  public CalendarColumn() : base(new CalendarCell())
	  {
	  }

    public string TypeId { get; set; }

    public string PropertyRef { get; set; }

    public TableEditorColumnSizeMode AutoSizeMode { get; set; }

    /// <summary>
    /// The explicit interface members forward to the inherited column properties, so the interface
    /// and the grid always see the same value.
    /// </summary>
    string ITableEditorColumn.Name
    {
      get
      {
        return this.Name;
      }
      set
      {
        this.Name = value;
      }
    }

    string ITableEditorColumn.HeaderText
    {
      get
      {
        return this.HeaderText;
      }
      set
      {
        this.HeaderText = value;
      }
    }

    string ITableEditorColumn.ToolTipText
    {
      get
      {
        return this.ToolTipText;
      }
      set
      {
        this.ToolTipText = value;
      }
    }
  }
}
