/*
 * Wraps one Infragistics worksheet cell as an IXlsCell and reads through to it on each access: a
 * cell is an error when its value is an ErrorValue, and it is a formula cell when its Formula is
 * non-null.
 */
using Vellalia.LiveLinks.Xls;
using Infragistics.Documents.Excel;

namespace Vellalia.LiveLinks.Windows.Xls.Internal.InfragisticsAdapter
{
    internal class InfragisticsCell : IXlsCell
    {
        private readonly WorksheetCell m_WorksheetCell;
        public InfragisticsCell(WorksheetCell worksheetCell)
        {
            m_WorksheetCell = worksheetCell;
        }

        public void Dispose()
        {
            //nothing to dispose here
        }

        public object Value => m_WorksheetCell.Value;

        public string ValueErrorText => m_WorksheetCell.GetText();

        public bool IsValueError => m_WorksheetCell.Value is ErrorValue;

        public bool IsFormula => m_WorksheetCell.Formula != null;
    }
}
