/*
 * Carries one cell change from the application to handlers as values set once in the constructor;
 * IsValueError with ValueErrorText describes a cell whose value is an error, and IsFormula marks a
 * computed cell.
 */
using System;

namespace Vellalia.LiveLinks.Xls
{
    /// <summary>
    /// A cell of an open workbook was changed in the application; Column and Row are 1-based.
    /// </summary>
    public class XlsSheetCellChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Takes the column before the row, the reverse of the order
        /// XlsHelper.TryConvertToR1C1Format expects.
        /// </summary>
        public XlsSheetCellChangedEventArgs(int column, int row, object value, string sheet, bool isFormula, bool isValueError, string valueErrorText)
        {
            Column = column;
            Row = row;
            Value = value;
            Sheet = sheet;
            IsFormula = isFormula;
            IsValueError = isValueError;
            ValueErrorText = valueErrorText;
        }

        public int Column { get; private set; }

        public int Row { get; private set; }

        public object Value { get; private set; }

        public string Sheet { get; private set; }

        public bool IsFormula { get; private set; }

        public bool IsValueError { get; private set; }

        public string ValueErrorText { get; private set; }
    }
}
