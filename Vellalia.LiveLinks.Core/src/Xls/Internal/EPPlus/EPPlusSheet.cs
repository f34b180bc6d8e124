/*
 * Wraps one EPPlus worksheet. TryGetCell turns a cell reference into an EPPlusCell and reports a
 * null or rejected reference as a failure reason instead of an exception. SetValue writes straight
 * into the worksheet. Rename changes the worksheet name and then calls back into the owning book
 * so its sheet cache is re-keyed. TryShowCell logs an error and throws NotSupportedException.
 */
using System;
using Vellalia.Core.Logging;
using Vellalia.LiveLinks.Advanced;
using OfficeOpenXml;

namespace Vellalia.LiveLinks.Xls.Internal.EPPlus
{
    internal class EPPlusSheet : IXlsSheet
    {
        private ILog m_Log;
        private ExcelWorksheet m_Worksheet;
        private Action<string, EPPlusSheet> m_OnRename;

        public EPPlusSheet(ILog log, ExcelWorksheet worksheet, Action<string, EPPlusSheet> onRename)
        {
            m_Log = log;
            m_Worksheet = worksheet;
            m_OnRename = onRename;
        }

        public string Name
        {
            get { return m_Worksheet.Name; }
        }

        private ILog Log
        {
            get { return m_Log; }
        }

        public bool Deleted { get; internal set; }

        public void Dispose()
        {
            m_Worksheet.Dispose();
            m_Log = null;
            m_OnRename = null;
            m_Worksheet = null;
        }

        public bool TryGetCell(string cellReference, out IXlsCell xlsCell, out string failureReason)
        {
            // A null reference gets its own message before the EPPlus indexer is touched.
            if (cellReference == null)
            {
                xlsCell = null;
                failureReason = Messages.XlsCannotGetRangeForUnassignedCellReference();
                return false;
            }

            ExcelRange worksheetCell;
            try
            {
                // A reference EPPlus cannot parse throws. The exception is logged and turned into
                // a failure, and a null result is treated as invalid too.
                worksheetCell = m_Worksheet.Cells[cellReference];
                if (worksheetCell == null)
                {
                    xlsCell = null;
                    failureReason = Messages.XlsCannotGetRangeForInvalidCellReference(cellReference);
                    return false;
                }
            }
            catch (Exception ex)
            {
                xlsCell = null;
                failureReason = Messages.XlsCannotGetRangeForInvalidCellReference(cellReference);
                Log.Error<EPPlusSheet>(failureReason, ex);
                return false;
            }

            // The caller owns the returned cell and must dispose it. XlsUpdateLink does so with a
            // using block.
            xlsCell = new EPPlusCell(worksheetCell);
            failureReason = null;
            return true;
        }

        public void SetValue(string cellReference, object value)
        {
            // Unlike TryGetCell, nothing is checked here, so exceptions from EPPlus reach the
            // caller.
            m_Worksheet.Cells[cellReference].Value = value;
        }

        public bool TryShowCell(ILiveLink link, out string failureReason)
        {
            var msg = "TryShowCell is not supported for " + GetType().FullName + ".";
            Log.Error<EPPlusSheet>(msg);
            throw new NotSupportedException(msg);
        }

        public void Rename(string value)
        {
            // The old name is kept before the change so the book can remove its old cache key.
            var oldValue = m_Worksheet.Name;
            m_Worksheet.Name = value;
            m_OnRename(oldValue, this);
        }
    }
}
