/*
 * Adapts one EPPlus cell to IXlsCell. An ExcelErrorValue counts as an error whose text comes from
 * the cell's displayed Text, and the cell counts as a formula when its formula text is not blank.
 */
using OfficeOpenXml;

namespace Vellalia.LiveLinks.Xls.Internal.EPPlus
{
    internal class EPPlusCell : IXlsCell
    {
        private ExcelRange m_WorksheetCell;

        public EPPlusCell(ExcelRange worksheetCell)
        {
            m_WorksheetCell = worksheetCell;
        }

        public object Value => m_WorksheetCell.Value;

        public bool IsValueError => m_WorksheetCell.Value is ExcelErrorValue;

        public string ValueErrorText => m_WorksheetCell.Text;

        public bool IsFormula => !string.IsNullOrWhiteSpace(m_WorksheetCell.Formula);

        public void Dispose()
        {
            m_WorksheetCell.Dispose();
            m_WorksheetCell = null;
        }
    }
}
