/*
 * Opens workbook files through EPPlus and keeps one book object per filename for as long as the
 * app lives. TryGetBook checks that the file exists, then reuses a cached book or loads a new
 * package. It passes OnRenameBook to each new book, so a book saved under a new name is re-keyed
 * in the cache. Dispose disposes every cached book and clears the cache, so it must be the last
 * call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Vellalia.Core.Logging;
using Vellalia.LiveLinks.Advanced;
using Vellalia.LiveLinks.Utilities;
using OfficeOpenXml;

namespace Vellalia.LiveLinks.Xls.Internal.EPPlus
{
    internal class EPPlusApp : IXlsApp
    {
        private ILog m_Log;

        /// <summary>
        /// Keys are compared case-sensitively by the dictionary's default comparer, so one file
        /// reached through two spellings of its path gets two books.
        /// </summary>
        private Dictionary<string, IXlsBook> m_BookByFilename = new Dictionary<string, IXlsBook>();

        public EPPlusApp(ILog log)
        {
            m_Log = log;
        }

        private ILog Log
        {
            get { return m_Log; }
        }

        public void Dispose()
        {
            foreach (var book in m_BookByFilename)
            {
                book.Value.Dispose();
            }

            m_Log = null;
            m_BookByFilename = null;
            GC.Collect();
        }

        public bool TryGetBook(XlsSource source, out IXlsBook book, out string failureReason)
        {
            // The existence check runs on every call, even when the book is already cached, so a
            // file deleted after it was loaded fails here.
            if (!FileHelper.FileExists(source.Filename))
            {
                failureReason = Messages.FileDoesNotExist(source.Filename);
                book = null;
                return false;
            }


            if (!m_BookByFilename.TryGetValue(source.Filename, out book))
            {
                ExcelPackage package;
                if (TryLoadPackage(source.Filename, out package, out failureReason))
                {
                    book = new EPPlusBook(m_Log, source.Filename, package, OnRenameBook);
                    // GetFullFilenameUNC returns the filename passed to the constructor, so this
                    // key is the same one TryGetValue used above.
                    m_BookByFilename.Add(book.GetFullFilenameUNC(), book);
                }
                else
                {
                    book = null;
                    return false;
                }
            }

            failureReason = null;
            return true;
        }

        private void OnRenameBook(string oldFilename, EPPlusBook book)
        {
            // EPPlusBook.SaveAs calls this after it has changed its filename. The old key is
            // removed first. Add throws if another book is already cached under the new name.
            m_BookByFilename.Remove(oldFilename);
            m_BookByFilename.Add(book.GetFullFilenameUNC(), book);
        }

        /// <summary>
        /// ArgumentException and InvalidOperationException are reported as an unsupported workbook
        /// format, and IOException as a failure to reach the file. Any other exception passes up to
        /// the caller.
        /// </summary>
        private bool TryLoadPackage(string filename, out ExcelPackage package, out string failureReason)
        {
            try
            {
                var file = new FileInfo(filename);
                package = new ExcelPackage(file);
                failureReason = null;
                return true;
            }
            catch (ArgumentException argumentException)
            {
                package = null;
                failureReason = Messages.XlsFileHasUnsupportedWorkbookDataFormat(filename);
                Log.Error<EPPlusApp>($"Failed to load workbook '{filename}'.", argumentException);
                return false;
            }
            catch (InvalidOperationException invalidOperationException)
            {
                package = null;
                failureReason = Messages.XlsFileHasUnsupportedWorkbookDataFormat(filename);
                Log.Error<EPPlusApp>($"Failed to load workbook '{filename}'.", invalidOperationException);
                return false;
            }
            catch (IOException ioException)
            {
                package = null;
                failureReason = Messages.XlsFailedToAccessExcel(null);
                Log.Error<EPPlusApp>($"Failed to load workbook '{filename}'.", ioException);
                return false;
            }
        }
    }
}
