namespace Vellalia.LiveLinks.Windows.Xls.Internal.Interop
{
    using System;
    using Vellalia.Core.Logging;
    using Vellalia.LiveLinks.Xls;
    using ExcelWorkbook = Microsoft.Office.Interop.Excel.Workbook;

    internal partial class XlsBook
    {
        /// <summary>
        /// closeOnDispose closes the workbook in Excel when this object is disposed (books this
        /// program opened); isLive marks a book the user has open in Excel.
        /// </summary>
        public XlsBook(ILog log, XlsApp xlsApp, KB320369Bug kB320369Bug, ExcelWorkbook workbook, bool closeOnDispose, bool isLive, bool cacheDefinedNames)
            : base(log)
        {
            m_XlsApp = xlsApp;
            m_KB320369Bug = kB320369Bug;
            m_Workbook = workbook;
            m_CloseOnDispose = closeOnDispose;
            m_IsLive = isLive;
            m_CacheDefinedNames = cacheDefinedNames;
            m_Workbook.BeforeClose += WorkbookBeforeClose;
        }

        /// <summary>
        /// Excel's SheetChange is listened to only while this event has handlers.
        /// </summary>
        public event EventHandler<XlsSheetCellChangedEventArgs> SheetChanged
        {
            add
            {
                SheetChangedImpl += value;
                if (!m_SheetChangeRegistered)
                {
                    m_Workbook.SheetChange += WorkbookSheetChange;
                    m_SheetChangeRegistered = true;
                }
            }
            remove
            {
                SheetChangedImpl -= value;
                if (SheetChangedImpl == null && m_SheetChangeRegistered)
                {
                    m_Workbook.SheetChange -= WorkbookSheetChange;
                    m_SheetChangeRegistered = false;
                }
            }
        }

        /// <summary>
        /// Releases the wrapped sheets, closes the workbook unless it is to stay open, and
        /// releases it.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            m_Workbook.BeforeClose -= WorkbookBeforeClose;
            if (m_SheetChangeRegistered)
            {
                m_Workbook.SheetChange -= WorkbookSheetChange;
                m_SheetChangeRegistered = false;
            }

            foreach (var sheet in m_XlsSheets.ToArray())
            {
                sheet.Dispose();
            }
            m_XlsSheets.Clear();

            if (m_CloseOnDispose)
            {
                Close();
            }

            ReleaseComObjectSafe(m_Workbook);
            base.DisposeManagedResources();
        }
    }
}
