/*
 * Base class for the Excel COM wrappers: it implements the dispose pattern, supplies a logger,
 * releases COM wrappers with failures logged rather than thrown, and walks the COM Running Object
 * Table. Subclasses override DisposeManagedResources, which runs only on an explicit Dispose; the
 * finalizer only marks the object disposed. WalkROT gets the table and enumerates its monikers. It
 * collects entries whose display name contains the filter or its UNC form, and the nested
 * overloads release the table and the enumerator in finally blocks.
 */
namespace Vellalia.LiveLinks.Windows.Xls.Internal.Interop
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using Vellalia.Core.Logging;
    using Vellalia.LiveLinks.Utilities;
    using ExcelApplication = Microsoft.Office.Interop.Excel.Application;
    using ExcelName = Microsoft.Office.Interop.Excel.Name;
    using ExcelNames = Microsoft.Office.Interop.Excel.Names;
    using ExcelSheets = Microsoft.Office.Interop.Excel.Sheets;
    using ExcelWorkbook = Microsoft.Office.Interop.Excel.Workbook;
    using ExcelWorksheet = Microsoft.Office.Interop.Excel.Worksheet;
    using ExcelWorksheetFunction = Microsoft.Office.Interop.Excel.WorksheetFunction;
    using ExcelRange = Microsoft.Office.Interop.Excel.Range;

    internal class XlsComClient : IDisposable
    {
        /// <summary>
        /// ole32 entry points return an HRESULT, where 0 means success.
        /// </summary>
        [DllImport("ole32.dll")]
        private static extern int GetRunningObjectTable(uint reserved, out IRunningObjectTable prot);

        [DllImport("ole32.dll")]
        private static extern int CreateBindCtx(uint reserved, out IBindCtx ppbc);

        protected XlsComClient(ILog log)
        {
            m_Log = log;
        }

        /// <summary>
        /// The finalizer passes false, so no managed or COM objects are touched on the finalizer
        /// thread.
        /// </summary>
        ~XlsComClient()
        {
            DisposeObject(false);
        }

        public bool Disposed
        {
            get { return m_Disposed; }
        }

        public void Dispose()
        {
            DisposeObject(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The flag is set only after cleanup returns, so if DisposeManagedResources throws, the
        /// object stays undisposed and a later Dispose runs cleanup again.
        /// </summary>
        private void DisposeObject(bool disposing)
        {
            if (Disposed)
            {
                return;
            }

            if (disposing)
            {
                // Clean up managed objects
                DisposeManagedResources();
            }

            m_Disposed = true;
        }

        protected virtual void DisposeManagedResources()
        {
        }

        /// <summary>
        /// A nonzero HRESULT becomes InvalidOperationException; the table is released whether the
        /// walk returns or throws.
        /// </summary>
        internal IDictionary<string, object> WalkROT(string filter)
        {
            IRunningObjectTable runningObjectTable;
            var respComGet = GetRunningObjectTable(0, out runningObjectTable);
            if (respComGet != 0)
            {
                throw new InvalidOperationException("Failed to access RunningObjectTable.");
            }

            try
            {
                return WalkROT(filter, runningObjectTable);
            }
            finally
            {
                ReleaseAnyComObjectSafe(runningObjectTable);
            }
        }

        private IDictionary<string, object> WalkROT(string filter, IRunningObjectTable runningObjectTable)
        {
            IEnumMoniker monikerEnumerator;
            runningObjectTable.EnumRunning(out monikerEnumerator);
            try
            {
                return WalkROT(filter, runningObjectTable, monikerEnumerator);
            }
            finally
            {
                ReleaseAnyComObjectSafe(monikerEnumerator);
            }
        }

        /// <summary>
        /// Requests one moniker per Next call and loops while it returns 0; the fetched-count
        /// pointer is null, which COM allows when one element is requested.
        /// </summary>
        private IDictionary<string, object> WalkROT(string filter, IRunningObjectTable runningObjectTable, IEnumMoniker monikerEnumerator)
        {
            var result = new Dictionary<string, object>();
            var celtFetched = 0;
            var rgelt = new IMoniker[1];
            monikerEnumerator.Reset();

            while (monikerEnumerator.Next(1, rgelt, new IntPtr(celtFetched)) == 0)
            {
                IBindCtx bindCtx;
                CreateBindCtx(0, out bindCtx);
                string displayName;
                rgelt[0].GetDisplayName(bindCtx, null, out displayName);
                if (displayName.Contains(filter) || displayName.Contains(FileHelper.GetUNCPath(filter)))
                {
                    object comObject;
                    runningObjectTable.GetObject(rgelt[0], out comObject);
                    CheckAndAddRotValueToResult(result, displayName, comObject);
                }
            }

            return result;
        }

        /// <summary>
        /// A workbook's worksheets are enumerated before it is stored, so an exception while
        /// accessing them skips the entry. An Application contributes each of its open workbooks
        /// keyed by FullName. Any failure is logged and only that entry is skipped.
        /// </summary>
        private void CheckAndAddRotValueToResult(IDictionary<string, object> result, string roName, object roValue)
        {
            try
            {
                if (roValue is ExcelWorkbook)
                {
                    var excelWorkbook = (ExcelWorkbook)roValue;
                    foreach (ExcelWorksheet _ in excelWorkbook.Worksheets)
                    {
                    }

                    result[roName] = roValue;
                }
                else if (roValue is ExcelApplication)
                {
                    var excelApplication = (ExcelApplication)roValue;

                    foreach (var excelWorkbook in excelApplication.Workbooks)
                    {
                        // Assigning through the indexer means a repeated key overwrites instead of
                        // throwing.
                        result[((ExcelWorkbook)excelWorkbook).FullName] = excelWorkbook;
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error<XlsComClient>("Failed to CheckAndAddRotValueToResult for name '" + roName + "'.", e);
            }
        }

        protected ILog Log
        {
            get { return m_Log; }
        }

        /// <summary>
        /// The typed overloads all forward to ReleaseAnyComObjectSafe.
        /// </summary>
        protected void ReleaseComObjectSafe(ExcelApplication value)
        {
            ReleaseAnyComObjectSafe(value);
        }

        protected void ReleaseComObjectSafe(ExcelWorkbook value)
        {
            ReleaseAnyComObjectSafe(value);
        }

        protected void ReleaseComObjectSafe(ExcelSheets value)
        {
            ReleaseAnyComObjectSafe(value);
        }

        protected void ReleaseComObjectSafe(ExcelName value)
        {
            ReleaseAnyComObjectSafe(value);
        }

        protected void ReleaseComObjectSafe(ExcelNames value)
        {
            ReleaseAnyComObjectSafe(value);
        }

        protected void ReleaseComObjectSafe(ExcelWorksheet value)
        {
            ReleaseAnyComObjectSafe(value);
        }

        protected void ReleaseComObjectSafe(ExcelRange value)
        {
            ReleaseAnyComObjectSafe(value);
        }

        /// <summary>
        /// Null is ignored; Marshal.ReleaseComObject decrements the wrapper's reference count, and
        /// any exception, such as the one thrown for a non-COM object, is logged and swallowed.
        /// </summary>
        protected void ReleaseAnyComObjectSafe(object instance)
        {
            if (instance == null)
            {
                return;
            }

            try
            {
                Marshal.ReleaseComObject(instance);
            }
            catch (Exception e)
            {
                Log.Error<XlsComClient>("Failed to release COM object.", e);
            }
        }

        private readonly ILog m_Log;
        /// <summary>
        /// Set only by DisposeObject.
        /// </summary>
        private bool m_Disposed;
    }
}
