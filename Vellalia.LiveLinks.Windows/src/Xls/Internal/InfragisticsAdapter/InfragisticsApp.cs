/*
 * Loads Excel workbook files with the Infragistics document library and caches one book wrapper
 * per file so that later requests reuse the loaded workbook. On a cache miss, TryGetBook loads the
 * file read-only and registers the new book. Each book is given OnRenameBook so that the cache is
 * re-keyed when the book's file name changes, and disposing the app disposes every cached book.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Vellalia.Core.Logging;
using Vellalia.LiveLinks.Advanced;
using Vellalia.LiveLinks.Utilities;
using Vellalia.LiveLinks.Xls;
using Infragistics.Documents.Excel;

namespace Vellalia.LiveLinks.Windows.Xls.Internal.InfragisticsAdapter
{
    internal class InfragisticsApp : IXlsApp
    {
        /// <summary>
        /// Keyed by each book's GetFullFilenameUNC result; OnRenameBook moves an entry to its new
        /// key.
        /// </summary>
        private readonly Dictionary<string, IXlsBook> m_BookByFilename = new Dictionary<string, IXlsBook>();
        private readonly ILog m_Log;

        public InfragisticsApp(ILog log)
        {
            m_Log = log;
        }

        private ILog Log => m_Log;

        public void Dispose()
        {
            foreach (IXlsBook disposable in m_BookByFilename.Values)
                disposable.Dispose();
        }

        public bool TryGetBook(XlsSource source, out IXlsBook book, out string failureReason)
        {
            // The existence check runs on every call, even when the book is already cached, so a
            // file that has since been deleted is reported as missing instead of being served from
            // the cache.
            if (!FileHelper.FileExists(source.Filename, 2000))
            {
                failureReason = Messages.FileDoesNotExist(source.Filename);
                book = null;
                return false;
            }

            if (!m_BookByFilename.TryGetValue(source.Filename, out book))
            {
                if (!TryLoadWorkbook(source.Filename, out Workbook workbook, out failureReason))
                {
                    book = null;
                    return false;
                }
                book = new InfragisticsBook(m_Log, source.Filename, workbook, OnRenameBook);
                m_BookByFilename.Add(book.GetFullFilenameUNC(), book);
            }
            failureReason = null;
            return true;
        }

        private void OnRenameBook(string oldFilename, InfragisticsBook book)
        {
            // The old entry is removed before the new one is added because Dictionary.Add throws
            // on an existing key; the new key is read from the book after the rename.
            m_BookByFilename.Remove(oldFilename);
            m_BookByFilename.Add(book.GetFullFilenameUNC(), book);
        }

        private bool TryLoadWorkbook(string filename, out Workbook workbook, out string failureReason)
        {
            // An ArgumentException or InvalidOperationException from loading is reported as an
            // unsupported workbook format, and an IOException gets the Excel access message; any
            // other exception reaches the caller.
            try
            {
                // FileShare.ReadWrite lets the file be read while another process holds it open
                // for writing, for example a workbook that is open in Excel.
                using (var fileStream = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    workbook = Workbook.Load(fileStream, false);
                    failureReason = null;
                    return true;
                }
            }
            catch (ArgumentException e)
            {
                workbook = null;
                failureReason = Messages.XlsFileHasUnsupportedWorkbookDataFormat(filename);
                Log.Error<InfragisticsApp>($"Failed to load workbook '{filename}'.", e);
                return false;
            }
            catch (InvalidOperationException e)
            {
                workbook = null;
                failureReason = Messages.XlsFileHasUnsupportedWorkbookDataFormat(filename);
                Log.Error<InfragisticsApp>($"Failed to load workbook '{filename}'.", e);
                return false;
            }
            catch (IOException e)
            {
                workbook = null;
                failureReason = Messages.XlsFailedToAccessExcel(null);
                Log.Error<InfragisticsApp>($"Failed to load workbook '{filename}'.", e);
                return false;
            }
        }
    }
}
