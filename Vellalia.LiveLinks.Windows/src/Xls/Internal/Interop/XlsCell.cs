/*
 * Wraps a single-cell Excel range, reading its value, display text and formula flag through
 * m_KB320369Bug and releasing the range on disposal; the error flag is obtained from the owning
 * XlsBook.
 */
namespace Vellalia.LiveLinks.Windows.Xls.Internal.Interop
{
    using System;
    using Vellalia.Core.Logging;
    using Vellalia.LiveLinks.Xls;
    using ExcelApplication = Microsoft.Office.Interop.Excel.Application;
    using ExcelRange = Microsoft.Office.Interop.Excel.Range;
    using ExcelSheet = Microsoft.Office.Interop.Excel.Worksheet;

    internal class XlsCell : XlsComClient, IXlsCell
    {
        private readonly XlsBook m_Book;
        private ExcelRange m_Range;
        private readonly KB320369Bug m_KB320369Bug;

        public XlsCell(ILog log, XlsBook book, KB320369Bug kB320369Bug, ExcelRange range)
            : base(log)
        {
            // Multi-cell ranges are rejected before any field is set.
            EnsureRangeHasOnCellOnly(range);

            m_Book = book;
            m_Range = range;
            m_KB320369Bug = kB320369Bug;
        }

        public object Value
        {
            get { return m_KB320369Bug.GetValue(m_Range); }
        }

        public string ValueErrorText
        {
            get { return m_KB320369Bug.GetText(m_Range); }
        }

        public bool IsValueError
        {
            // A null result from the book reads as not an error.
            get { return m_Book.IsValueError(m_Range) ?? false; }
        }

        public bool IsFormula
        {
            get
            {
                return m_KB320369Bug.HasFormula(m_Range) ?? false;
            }
        }

        protected override void DisposeManagedResources()
        {
            // The range is released and nulled before base disposal runs.
            ReleaseComObjectSafe(m_Range);
            m_Range = null;
            base.DisposeManagedResources();
        }

        public void Select()
        {
            m_KB320369Bug.SelectRange(m_Range);
        }

        /// <summary>
        /// Count is the number of cells, so A1:B2 gives 4 and throws while a single cell gives 1;
        /// the address and sheet name go into the message.
        /// </summary>
        private static void EnsureRangeHasOnCellOnly(ExcelRange range)
        {
            if (range.Count > 1)
            {
                throw new NotSupportedException(string.Format("The range '{0} ({1})' consists of multiple cells and can not be converted to a single cell.",
                    range.get_Address(), ((ExcelSheet)range.Worksheet).Name));
            }
        }
    }
}
