using System;
using System.Windows.Forms;

namespace Ixvivex.UI.TableEditor
{
    /// <summary>
    /// Provides data for the <see cref="ITableEditor.CellContentDoubleClick" /> event.
    /// </summary>
    public class TableEditorCellContentDoubleClickEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the index of the row.
        /// </summary>
        /// <value>
        /// The index of the row.
        /// </value>
        public int RowIndex { get; set; }

        /// <summary>
        /// Gets or sets the index of the column.
        /// </summary>
        /// <value>
        /// The index of the column.
        /// </value>
        public int ColumnIndex { get; set; }
    }

    /// <summary>
    /// Provides data for the <see cref="ITableEditor.CellFormatting" /> event.
    /// </summary>
    public sealed class TableEditorCellFormattingEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TableEditorCellFormattingEventArgs" /> class.
        /// </summary>
        /// <param name="columnIndex">Index of the column.</param>
        /// <param name="convertEventArgs">The <see cref="ConvertEventArgs" /> instance containing the event data.</param>
        public TableEditorCellFormattingEventArgs( int columnIndex, ConvertEventArgs convertEventArgs )
        {
            // The column index is fixed at construction, while ConvertEventArgs stays settable so
            // a handler can replace the whole conversion data.
            ColumnIndex = columnIndex;
            // The ConvertEventArgs instance is stored as given, so a handler that changes its
            // Value changes the object the caller passed in.
            ConvertEventArgs = convertEventArgs;
        }

        /// <summary>
        /// Gets the index of the column.
        /// </summary>
        /// <value>
        /// The index of the column.
        /// </value>
        public int ColumnIndex { get; private set; }

        /// <summary>
        /// Gets or sets the <see cref="ConvertEventArgs" /> instance containing the event data.
        /// </summary>
        /// <value>
        /// The <see cref="ConvertEventArgs" /> instance containing the event data.
        /// </value>
        public ConvertEventArgs ConvertEventArgs { get; set; }
    }
}
