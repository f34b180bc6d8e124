namespace Vellalia.LiveLinks.Windows.Xls.Internal.Interop
{
    using Vellalia.Core.Logging;
    using Vellalia.LiveLinks.Advanced;
    using Vellalia.LiveLinks.Internal;
    using Vellalia.LiveLinks.Xls;
    using ExcelWorkbook = Microsoft.Office.Interop.Excel.Workbook;

    internal partial class XlsApp
    {
        /// <summary>
        /// Every failed Excel call is put to the feedback, which decides whether it is tried again.
        /// Without a file handler the local file system is used.
        /// </summary>
        public XlsApp(ILog log, ROTUsage rotUsage, ILiveLinkFeedback feedback, bool cacheDefinedNames, IFileHandler fileHandler)
            : base(log)
        {
            m_ROTUsage = rotUsage;
            m_Feedback = feedback;
            m_CacheDefinedNames = cacheDefinedNames;
            m_FileHandler = fileHandler ?? new DefaultFileHandler();
            m_KB320369Bug = new KB320369Bug(feedback.NotifyExternalApplicationAccessed);
        }

        /// <summary>
        /// A workbook found open in a running Excel is live and stays open when this object is
        /// disposed. With OnlyVisible only visible Excel instances count.
        /// </summary>
        private bool TryGetBookFromROT(string filename, out IXlsBook trackedBook)
        {
            using (var guard = new XlsROTGuard(Log, m_Feedback.NotifyExternalApplicationAccessed, m_FileHandler))
            {
                if (guard.TryGetBookFromROT(filename, out ExcelWorkbook workbook, m_ROTUsage == ROTUsage.OnlyVisible))
                {
                    AddBook(workbook, out trackedBook, false, true);
                    return true;
                }
            }

            trackedBook = null;
            return false;
        }
    }
}
