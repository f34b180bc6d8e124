using Vellalia.LiveLinks.Utilities;

namespace Vellalia.LiveLinks.Xls
{
    /// <summary>
    /// Excel's rules for cell references and sheet names.
    /// </summary>
    public static class XlsHelper
    {
        /// <summary>
        /// Writes a cell given by its R1C1 coordinates (1-based row and column) as the A1 reference
        /// that sources hold, e.g. row 2, column 3 gives "C2". False outside a sheet's 1048576 rows
        /// and 16384 columns.
        /// </summary>
        public static bool TryConvertToR1C1Format(int row, int column, out string cellReference)
        {
            if (row < 1 || row > 1048576 || column < 1 || column > 16384)
            {
                cellReference = null;
                return false;
            }

            string columnName = string.Empty;
            for (int rest = column; rest > 0; rest = (rest - 1) / 26)
            {
                columnName = (char)('A' + (rest - 1) % 26) + columnName;
            }
            cellReference = columnName + row;
            return true;
        }

        /// <summary>
        /// Sheet names are compared as Excel does, without regard to case.
        /// </summary>
        public static bool SheetNameMatches(this string sheetName, string otherSheetName)
        {
            return StringHelper.StringsMatchOrdinalIgnoreCase(sheetName, otherSheetName);
        }
    }
}
