/*
 * Adapts an Infragistics worksheet to IXlsSheet by resolving A1-style references to cells and
 * wrapping them as InfragisticsCell. Failed lookups return false with a message instead of
 * throwing. Renames are reported through the callback passed to the constructor so that the owner
 * can update its own bookkeeping.
 */
using System;
using Vellalia.Core.Logging;
using Vellalia.LiveLinks.Advanced;
using Vellalia.LiveLinks.Xls;
using Infragistics.Documents.Excel;

namespace Vellalia.LiveLinks.Windows.Xls.Internal.InfragisticsAdapter
{
    internal class InfragisticsSheet : IXlsSheet
    {
        private readonly ILog m_Log;
        private readonly Worksheet m_Worksheet;
        private readonly Action<string, InfragisticsSheet> m_OnSheetRenamed;

        private ILog Log => m_Log;

        public InfragisticsSheet(ILog log, Worksheet worksheet, Action<string, InfragisticsSheet> onSheetRenamed)
        {
            m_Log = log;
            m_Worksheet = worksheet;
            m_OnSheetRenamed = onSheetRenamed;
        }

        public void Dispose()
        {
            //not applicable
        }

        public bool TryGetCell(string cellReference, out IXlsCell xlsCell, out string failureReason)
        {
            if (cellReference == null)
            {
                xlsCell = null;
                failureReason = Messages.XlsCannotGetRangeForUnassignedCellReference();
                return false;
            }
            WorksheetCell worksheetCell;
            try
            {
                // A bad reference is handled whether GetCell returns null or throws
                // ArgumentException; both produce the same invalid-reference message, but only the
                // thrown case is logged.
                worksheetCell = m_Worksheet.GetCell(cellReference, CellReferenceMode.A1);
                if (worksheetCell == null)
                {
                    xlsCell = null;
                    failureReason = Messages.XlsCannotGetRangeForInvalidCellReference(cellReference);
                    return false;
                }
            }
            catch (ArgumentException e)
            {
                xlsCell = null;
                failureReason = Messages.XlsCannotGetRangeForInvalidCellReference(cellReference);
                Log.Error<InfragisticsSheet>(failureReason, e);
                return false;
            }

            xlsCell = new InfragisticsCell(worksheetCell);
            failureReason = null;
            return true;
        }

        public void SetValue(string cellReference, object value)
        {
            // Unlike TryGetCell, this does no null check and catches nothing, so any exception
            // from GetCell or from the Value setter reaches the caller.
            m_Worksheet.GetCell(cellReference, CellReferenceMode.A1).Value = value;
        }

        public bool TryShowCell(ILiveLink link, out string failureReason)
        {
            // Always logs and then throws NotSupportedException, so this sheet type cannot be used
            // to show a cell.
            string message = $"{nameof(TryShowCell)} is not supported for {GetType().FullName}.";
            Log.Error(message);
            throw new NotSupportedException(message);
        }

        public void Rename(string value)
        {
            // The old name is captured before the assignment so that the callback receives it
            // along with this sheet; for example, renaming 'Sheet1' to 'Data' calls back with
            // ('Sheet1', this).
            string oldValue = m_Worksheet.Name;
            m_Worksheet.Name = value;
            m_OnSheetRenamed(oldValue, this);
        }

        public string Name => m_Worksheet.Name;

        public bool Deleted { get; internal set; }
    }
}
