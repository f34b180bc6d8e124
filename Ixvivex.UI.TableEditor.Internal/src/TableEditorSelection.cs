/*
 * Selection object carrying the editor it came from, together with the grid's selected cells,
 * columns and rows and the selection mode, as passed in by whoever builds it. The Try methods give
 * typed access to the selected element and the editor, and ToString summarizes the counts.
 */
using Ixvivex.UI.TableEditor;
using System.Windows.Forms;

namespace Ixvivex.UI.TableEditor.Internal
{
    public class TableEditorSelection
        : ObjectSelection
    {
        private readonly ITableEditor m_TableEditor;

        public TableEditorSelection(ITableEditor tableEditor,
                                 DataGridViewSelectedCellCollection selectedCells,
                                 DataGridViewSelectedColumnCollection selectedColumns, 
                                 DataGridViewSelectedRowCollection selectedRows, 
                                 DataGridViewSelectionMode selectionMode) 
            : base(tableEditor)
        {
            SelectedCells = selectedCells;
            SelectedColumns = selectedColumns;
            SelectedRows = selectedRows;
            SelectionMode = selectionMode;

            m_TableEditor = tableEditor;
        }

        public ITableEditor TableEditor { get { return m_TableEditor; }}

        /// <summary>
        /// True only when the base selected element is a DataGridViewCellEventArgs; otherwise elem
        /// is null.
        /// </summary>
        public bool TryGetEventArgs(out DataGridViewCellEventArgs elem)
        {
            if (this.SelectedElement is DataGridViewCellEventArgs)
            {
                elem = (DataGridViewCellEventArgs)SelectedElement;
                return true;
            }

            elem = null;
            return false;
        }

        /// <summary>
        /// True whenever the editor passed to the constructor was non-null.
        /// </summary>
        public bool TryGetTable(out ITableEditor tableEditor)
        {
            tableEditor = this.TableEditor;

            if (tableEditor != null)
                return true;

            return false;
        }

        public DataGridViewSelectedCellCollection    SelectedCells   { get; private set; }
        public DataGridViewSelectedColumnCollection  SelectedColumns { get; set; }
        public DataGridViewSelectedRowCollection     SelectedRows    { get; set; }
        public DataGridViewSelectionMode             SelectionMode   { get; set; }

        /// <summary>
        /// Gives, for example, "FullRowSelect Cells: 3 Columns: 0 Rows: 1". All three collections
        /// must be non-null, or this throws NullReferenceException.
        /// </summary>
        public override string ToString()
        {
            return SelectionMode + " Cells: " + SelectedCells.Count + " Columns: " + SelectedColumns.Count + " Rows: "
                   + SelectedRows.Count + "";
        }
    }
}
