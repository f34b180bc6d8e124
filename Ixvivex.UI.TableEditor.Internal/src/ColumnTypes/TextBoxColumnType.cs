/*
 * Adapts the standard WinForms text box column to ITableEditorColumn, and its attribute describes
 * it as the default column type for the table editor. TypeId, PropertyRef and AutoSizeMode are
 * stored values for the caller to fill in. Name, HeaderText and ToolTipText pass through to the
 * inherited column properties.
 */
using System.Windows.Forms;

namespace Ixvivex.UI.TableEditor.Internal.ColumnTypes
{
  [ColumnType("ixvivex.ui.tableEditor.columnTypes.textBox", "ixvivex.ui.tableEditor.internal", typeof (TextBoxColumnType), Name = "Table Editor TextBox Column Type", Description = "The default column type for the table editor.")]
  internal class TextBoxColumnType : DataGridViewTextBoxColumn, ITableEditorColumn
  {
    public string TypeId { get; set; }

    public string PropertyRef { get; set; }

    public TableEditorColumnSizeMode AutoSizeMode { get; set; }

    /// <summary>
    /// The explicit implementation gives the interface's Name to the base column's Name instead of
    /// a separate field.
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
