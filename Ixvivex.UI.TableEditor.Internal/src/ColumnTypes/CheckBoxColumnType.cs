/*
 * Adapts the standard WinForms checkbox column to ITableEditorColumn and marks it with a
 * ColumnType attribute. The attribute's id string and this class's own type are passed as its
 * arguments. Like the other column types, it adds only stored values and pass-through properties.
 */
using System.Windows.Forms;

namespace Ixvivex.UI.TableEditor.Internal.ColumnTypes
{
  [ColumnType("ixvivex.ui.tableEditor.columnTypes.checkBox", "ixvivex.ui.tableEditor.internal", typeof (CheckBoxColumnType), Name = "Table Editor CheckBox Column Type", Description = "A column type which shows a checkbox in the table editor.")]
  internal class CheckBoxColumnType : DataGridViewCheckBoxColumn, ITableEditorColumn
  {
    /// <summary>
    /// These three are plain auto-properties that this class never reads or sets; whoever creates
    /// the column fills them in.
    /// </summary>
    public string TypeId { get; set; }

    public string PropertyRef { get; set; }

    public TableEditorColumnSizeMode AutoSizeMode { get; set; }

    /// <summary>
    /// Forwarding to the inherited Name keeps one backing value, so setting it through the
    /// interface renames the grid column.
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
