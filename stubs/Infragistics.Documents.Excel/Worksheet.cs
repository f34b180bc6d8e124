// Stands in for Infragistics.Documents.Excel.Worksheet, its cells, rows and regions (Infragistics
// spreadsheet reader); reads and writes cells through EPPlus. Indexes are 0-based.
using System;
using OfficeOpenXml;

namespace Infragistics.Documents.Excel
{
    public class Worksheet
    {
        private readonly ExcelWorksheet m_Worksheet;

        internal Worksheet(ExcelWorksheet worksheet)
        {
            m_Worksheet = worksheet;
            Rows = new WorksheetRowCollection(this);
        }

        public string Name
        {
            get { return m_Worksheet.Name; }
            set { m_Worksheet.Name = value; }
        }

        public WorksheetRowCollection Rows { get; private set; }

        internal ExcelWorksheet Inner
        {
            get { return m_Worksheet; }
        }

        /// <summary>
        /// An address that is no single A1 cell reference, such as "R2C3" or "B2:C3", throws an
        /// ArgumentException.
        /// </summary>
        public WorksheetCell GetCell(string address, CellReferenceMode cellReferenceMode)
        {
            if (cellReferenceMode != CellReferenceMode.A1 || !ExcelCellBase.IsValidCellAddress(address) || address.Contains(":"))
            {
                throw new ArgumentException($"'{address}' is not a cell reference in {cellReferenceMode} notation.", nameof(address));
            }

            ExcelCellAddress cell = new ExcelAddress(address).Start;
            return new WorksheetCell(this, cell.Row - 1, cell.Column - 1);
        }
    }

    public class WorksheetRowCollection
    {
        private readonly Worksheet m_Worksheet;

        internal WorksheetRowCollection(Worksheet worksheet)
        {
            m_Worksheet = worksheet;
        }

        public WorksheetRow this[int index]
        {
            get { return new WorksheetRow(m_Worksheet, index); }
        }
    }

    public class WorksheetRow
    {
        internal WorksheetRow(Worksheet worksheet, int index)
        {
            Worksheet = worksheet;
            Index = index;
        }

        public Worksheet Worksheet { get; private set; }

        public int Index { get; private set; }
    }

    public class WorksheetRegion
    {
        internal WorksheetRegion(Worksheet worksheet, int firstRow, int firstColumn)
        {
            Worksheet = worksheet;
            FirstRow = firstRow;
            FirstColumn = firstColumn;
        }

        public Worksheet Worksheet { get; private set; }

        public int FirstRow { get; private set; }

        public int FirstColumn { get; private set; }
    }

    /// <summary>
    /// An error held by a cell, such as #DIV/0!.
    /// </summary>
    public class ErrorValue
    {
        private readonly ExcelErrorValue m_Value;

        internal ErrorValue(ExcelErrorValue value)
        {
            m_Value = value;
        }

        public override string ToString()
        {
            return m_Value.ToString();
        }
    }

    public class WorksheetCell
    {
        internal WorksheetCell(Worksheet worksheet, int rowIndex, int columnIndex)
        {
            Worksheet = worksheet;
            RowIndex = rowIndex;
            ColumnIndex = columnIndex;
        }

        public Worksheet Worksheet { get; private set; }

        public int RowIndex { get; private set; }

        public int ColumnIndex { get; private set; }

        /// <summary>
        /// The value as last calculated and saved; an error comes as ErrorValue.
        /// </summary>
        public object Value
        {
            get
            {
                object value = Inner.Value;
                var error = value as ExcelErrorValue;
                return error != null ? new ErrorValue(error) : value;
            }
            set { Inner.Value = value; }
        }

        /// <summary>
        /// Null when the cell holds no formula.
        /// </summary>
        public string Formula
        {
            get { return string.IsNullOrEmpty(Inner.Formula) ? null : "=" + Inner.Formula; }
        }

        private ExcelRange Inner
        {
            get { return Worksheet.Inner.Cells[RowIndex + 1, ColumnIndex + 1]; }
        }

        /// <summary>
        /// The value as the cell displays it.
        /// </summary>
        public string GetText()
        {
            return Inner.Text;
        }

        /// <summary>
        /// An A1 address, e.g. "B2", "$B$2" or "Data!B2".
        /// </summary>
        public static string GetCellAddressString(WorksheetRow worksheetRow, int columnIndex, CellReferenceMode cellReferenceMode,
            bool includeWorksheetName, bool useRelativeColumn, bool useRelativeRow)
        {
            string address = ExcelCellBase.GetAddress(worksheetRow.Index + 1, !useRelativeRow, columnIndex + 1, !useRelativeColumn);
            return includeWorksheetName ? worksheetRow.Worksheet.Name + "!" + address : address;
        }
    }
}
