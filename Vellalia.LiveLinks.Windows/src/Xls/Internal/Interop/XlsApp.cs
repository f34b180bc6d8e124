/*
 * Wraps one Excel Application COM instance, created lazily on first use, and tracks the workbook
 * wrappers it hands out. TryGetBook checks that the file exists, then returns a tracked book whose
 * UNC full name equals the source filename. Otherwise it opens the file from disk or looks in the
 * running object table, as the ROTUsage given at construction selects. Each new wrapper is added
 * to m_Books under the static lock and subscribes OnClosingBook, so a closing workbook drops out
 * of tracking. Static fields record a failed creation, so later attempts anywhere in the process
 * rethrow the stored error instead of retrying.
 */
namespace Vellalia.LiveLinks.Windows.Xls.Internal.Interop
{
    using System;
    using System.Collections.Generic;
    using Vellalia.Core.Logging;
    using Vellalia.LiveLinks.Advanced;
    using Vellalia.LiveLinks.Xls;
    using ExcelApplication = Microsoft.Office.Interop.Excel.Application;
    using ExcelWorkbook = Microsoft.Office.Interop.Excel.Workbook;

    internal partial class XlsApp : XlsComClient, IXlsApp
    {
        /// <summary>
        /// Chains to the overload that takes an extra bool, passing false and leaving the other
        /// arguments unchanged.
        /// </summary>
        public XlsApp(ILog log, ROTUsage rotUsage, ILiveLinkFeedback feedback, IFileHandler fileHandler = null)
            : this(log, rotUsage, feedback, false, fileHandler)
        {
        }

        /// <summary>
        /// When true, disposal marks each tracked book saved and quits Excel; when false, Excel is
        /// left running with alerts and visibility switched back on.
        /// </summary>
        public bool QuitOnDispose { get; set; }

        /// <summary>
        /// Alerts go off first so that closing books raises no prompts; the book list is then
        /// handled, and Excel itself is quit or restored last.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            base.DisposeManagedResources();

            // m_LazyApp is still null if Excel was never created, so there is nothing to touch.
            if (m_LazyApp != null)
            {
                m_KB320369Bug.SetApplicationDisplayAlerts(m_LazyApp, false);
            }

            IXlsBook[] toDispose;

            lock (m_Lock)
            {
                // Snapshot and clear under the lock, so the loops below work on a private array
                // without holding the lock during COM calls.
                toDispose = m_Books.ToArray();
                m_Books.Clear();
            }

            foreach (var book in toDispose)
            {
                if (QuitOnDispose)
                {
                    // avoid asking user whether to save the workbook
                    book.SetSaved(true);
                }

                // Unhooked before any book is disposed, so a Closing raised during disposal no
                // longer calls back into this app.
                book.Closing -= OnClosingBook;
            }

            foreach (var book in toDispose)
            {
                // disposing the book will marshal release it's actual worksheets, ranges, etc.
                ((IDisposable)book).Dispose();
            }

            // Excel is released only after quitting or restoring it, and the field is nulled so a
            // second pass finds nothing to release.
            if (m_LazyApp != null)
            {
                if (QuitOnDispose)
                {
                    m_LazyApp.Quit();
                }
                else
                {
                    m_KB320369Bug.SetApplicationDisplayAlerts(m_LazyApp, true);
                    m_KB320369Bug.SetVisibility(m_LazyApp, true);
                }

                ReleaseComObjectSafe(m_LazyApp);

                m_LazyApp = null;
            }
        }

        public bool TryGetBook(XlsSource source, out IXlsBook trackedBook, out string failureReason)
        {
            // Defaults to opening read-only.
            return TryGetBook(source, out trackedBook, out failureReason, true);
        }

        /// <summary>
        /// Example: with ROTUsage.IfAvailable and the workbook already open in Excel, the ROT
        /// lookup succeeds and the reason is null; otherwise the file is opened from disk. The
        /// tracked-book lookup is an exact, case-sensitive string comparison.
        /// </summary>
        public bool TryGetBook(XlsSource source, out IXlsBook trackedBook, out string failureReason, bool shouldOpenReadonly)
        {
            if (m_FileHandler.FileExists(source.Filename) == false)
            {
                failureReason = Messages.FileDoesNotExist(source.Filename);
                trackedBook = null;
                return false;
            }

            lock (m_Lock)
            {
                trackedBook = m_Books.Find(x => x.GetFullFilenameUNC() == source.Filename);
            }

            if (trackedBook != null)
            {
                failureReason = null;
                return true;
            }

            var filename = m_FileHandler.ResolveFilename(source);

            // None never consults the running object table; IfAvailable tries it before the disk;
            // Only and OnlyVisible never open from disk and preset the not-open message as the
            // reason.
            switch (m_ROTUsage)
            {
                case ROTUsage.None:
                    return TryGetBookFromFile(filename, out trackedBook, out failureReason, shouldOpenReadonly);
                case ROTUsage.IfAvailable:
                    if (TryGetBookFromROT(source.Filename, out trackedBook))
                    {
                        failureReason = null;
                        return true;
                    }

                    return TryGetBookFromFile(filename, out trackedBook, out failureReason, shouldOpenReadonly);
                case ROTUsage.Only:
                case ROTUsage.OnlyVisible:
                    failureReason = Messages.XlsWorkbookIsCurrentlyNotOpenInExcel(source.Filename);
                    return TryGetBookFromROT(filename, out trackedBook);
            }

            // Reached only for a ROTUsage value outside the four handled cases.
            throw new ArgumentOutOfRangeException();
        }

        /// <summary>
        /// Books opened here are tracked with closeOnDispose true and isLive false.
        /// </summary>
        private bool TryGetBookFromFile(string filename, out IXlsBook trackedBook, out string failureReason, bool shouldOpenReadonly)
        {
            ExcelWorkbook wkb;
            if (TryOpen(filename, shouldOpenReadonly, out wkb, out failureReason))
            {
                AddBook(wkb, out trackedBook, true, false);
                return true;
            }

            trackedBook = null;
            return false;
        }

        /// <summary>
        /// Subscribing after the add means the Remove in OnClosingBook finds the book.
        /// </summary>
        private void AddBook(ExcelWorkbook book, out IXlsBook xlsBook, bool closeOnDispose, bool isLive)
        {
            var wkb = new XlsBook(Log, this, m_KB320369Bug, book, closeOnDispose, isLive, m_CacheDefinedNames);

            lock (m_Lock)
            {
                m_Books.Add(wkb);
            }

            wkb.Closing += OnClosingBook;

            xlsBook = wkb;
        }

        /// <summary>
        /// Unsubscribes first so this handler does not run again for the same book, then stops
        /// tracking it so TryGetBook won't hand it out.
        /// </summary>
        private void OnClosingBook(object sender, XlsBookClosingEventArgs args)
        {
            ((XlsBook)sender).Closing -= OnClosingBook;
            lock (m_Lock)
            {
                m_Books.Remove((XlsBook)sender);
            }
        }

        /// <summary>
        /// A null workbook counts as a failure, with a hint that several files may share the name.
        /// Only LiveLinkException is turned into a reason, and that includes one thrown by
        /// Initialize through InnerApplication; other exceptions propagate.
        /// </summary>
        private bool TryOpen(string filename, bool readOnly, out ExcelWorkbook book, out string failureReason)
        {
            try
            {
                book = m_KB320369Bug.OpenWorkbook(InnerApplication, filename, readOnly);

                if (book == null)
                {
                    failureReason = Messages.XlsUnableToOpenWorkbook(filename, Messages.XlsUnableToOpenWorkbookMaybeSeveralFilesWithSameName());
                    return false;
                }

                failureReason = null;
                return true;
            }
            catch (LiveLinkException e)
            {
                failureReason = Messages.XlsUnableToOpenWorkbook(filename, e.Message);
                Log.Error<XlsApp>(failureReason, e);
                book = null;
                return false;
            }
        }

        /// <summary>
        /// Creates Excel on first access; Initialize throws instead of leaving the field null.
        /// </summary>
        private ExcelApplication InnerApplication
        {
            get
            {
                if (m_LazyApp == null)
                {
                    Initialize();
                }

                return m_LazyApp;
            }
        }

        /// <summary>
        /// Refuses if an earlier attempt failed, creates Excel, and records the availability flag
        /// on the first success in the process. It then closes any workbook Excel starts with while
        /// alerts are off. Any exception marks creation impossible for all later instances and is
        /// rethrown as LiveLinkException.
        /// </summary>
        private void Initialize()
        {
            if (!m_CanCreateApplication)
            {
                Log.Debug<XlsApp>("Failed to initialize, first attempt to create Xls application ended with error '" + m_InitializeError + "'.");
                throw new LiveLinkException(m_InitializeError);
            }

            Log.Debug("Initializing...");

            try
            {
                Log.Debug<XlsApp>("Creating Excel Instance...");
                m_LazyApp = new ExcelApplication();

                // The static flags are shared by all instances and by IsAvailable, so only the
                // first result is recorded, under the lock.
                lock (m_Lock)
                {
                    if (!m_IsInitialized)
                    {
                        m_CanCreateApplication = m_LazyApp != null;
                        m_IsInitialized = true;
                    }
                }

                m_KB320369Bug.SetApplicationDisplayAlerts(m_LazyApp, false);

                // The active workbook is closed and released only if one exists.
                var oldWorkbook = m_LazyApp.ActiveWorkbook;

                if (oldWorkbook != null)
                {
                    Log.Debug<XlsApp>("Closing ActiveWorkbook");
                    m_KB320369Bug.CloseWorkbook(oldWorkbook);
                    ReleaseComObjectSafe(oldWorkbook);
                }
                else
                {
                    Log.Debug("No ActiveWorkbook");
                }

                Log.Debug<XlsApp>("Setting DisplayAlerts to true");
                m_KB320369Bug.SetApplicationDisplayAlerts(m_LazyApp, true);

                Log.Debug<XlsApp>("Initializing (Done).");
            }
            catch (Exception e)
            {
                m_CanCreateApplication = false;
                m_InitializeError = Messages.XlsUnableToCreateExcelApplication(e.Message);
                Log.Error<XlsApp>(m_InitializeError, e);

                Log.Debug<XlsApp>("Failed to initialize, going to throw LiveLinkException.");
                throw new LiveLinkException(m_InitializeError, e);
            }
        }

        /// <summary>
        /// Answers from the static flags once any instance has initialized; otherwise it probes
        /// with a throwaway instance that quits Excel on dispose. Example: the first call creates
        /// Excel, sets m_IsInitialized and returns true, and later calls return true without
        /// starting Excel. If creation fails, m_IsInitialized stays false, so the next call probes
        /// again and fails at once on m_CanCreateApplication.
        /// </summary>
        public static bool IsAvailable(ILog log)
        {
            if (m_IsInitialized)
            {
                return m_CanCreateApplication;
            }

            try
            {
                using (var xlsApp = new XlsApp(log, ROTUsage.None, new Vellalia.LiveLinks.Internal.SilentFeedback(log)))
                {
                    xlsApp.QuitOnDispose = true;
                    return xlsApp.InnerApplication != null;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// A new book is tracked like an opened one: closed on dispose, not live.
        /// </summary>
        public IXlsBook AddNewBook()
        {
            var wkb = m_KB320369Bug.Add(InnerApplication);

            IXlsBook xlsBook;
            AddBook(wkb, out xlsBook, true, false);
            return xlsBook;
        }

        /// <summary>
        /// Chooses where TryGetBook looks for workbooks that are not yet tracked.
        /// </summary>
        private readonly ROTUsage m_ROTUsage;
        private readonly ILiveLinkFeedback m_Feedback;
        /// <summary>
        /// Passed to each XlsBook to choose between reading defined names once and reading them on
        /// every lookup.
        /// </summary>
        private readonly bool m_CacheDefinedNames;
        private readonly IFileHandler m_FileHandler;
        private readonly KB320369Bug m_KB320369Bug;
        /// <summary>
        /// Books handed out by this app; every access shown here holds m_Lock.
        /// </summary>
        private readonly List<IXlsBook> m_Books = new List<IXlsBook>();

        /// <summary>
        /// Null until InnerApplication first creates Excel, and again after disposal.
        /// </summary>
        private ExcelApplication m_LazyApp;
        /// <summary>
        /// Process-wide: starts true and becomes false for good after a failed creation.
        /// </summary>
        private static bool m_CanCreateApplication = true;
        private static string m_InitializeError;

        /// <summary>
        /// Static, so all XlsApp instances contend for one lock, even though m_Books belongs to
        /// each instance.
        /// </summary>
        private static readonly object m_Lock = new object();

        /// <summary>
        /// Set once, on the first successful creation.
        /// </summary>
        private static bool m_IsInitialized;
    }
}
