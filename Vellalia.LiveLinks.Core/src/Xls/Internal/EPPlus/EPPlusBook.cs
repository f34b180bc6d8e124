/*
 * Wraps one EPPlus workbook that has no live connection. It hands out cached sheet wrappers,
 * reads, adds and deletes defined names, and saves the package under a new file. IsLive is false,
 * IsSaved is always true, and StayOpen, SetSaved and SetDisplayAlerts do nothing. Two callbacks
 * keep the caches in step: EPPlusSheet.Rename calls OnSheetRenamed, and SaveAs calls the callback
 * the app passed in, which re-keys the app's book cache. Dispose disposes every sheet and then the
 * package, and leaves the object unusable.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Vellalia.Core.Logging;
using Vellalia.LiveLinks.Advanced;
using OfficeOpenXml;

namespace Vellalia.LiveLinks.Xls.Internal.EPPlus
{
    internal class EPPlusBook : IXlsBook
    {
        private string m_FileName;
        private ILog m_Log;
        /// <summary>
        /// Keyed by the name as a caller passed it to TryGetSheet, and re-keyed to the worksheet's
        /// actual name when the sheet is renamed.
        /// </summary>
        private Dictionary<string, EPPlusSheet> m_SheetByName = new Dictionary<string, EPPlusSheet>();
        private ExcelWorkbook m_Book;
        private ExcelPackage m_Package;
        /// <summary>
        /// Supplied by EPPlusApp and called with the old filename and this book.
        /// </summary>
        private Action<string, EPPlusBook> m_OnRename;

        public EPPlusBook(ILog log, string fileName, ExcelPackage package, Action<string, EPPlusBook> onRename)
        {
            m_Log = log;
            m_FileName = fileName;
            m_Book = package.Workbook;
            m_Package = package;
            m_OnRename = onRename;
        }

        public event EventHandler<XlsSheetCellChangedEventArgs> SheetChanged;
        public event EventHandler<XlsBookClosingEventArgs> Closing;

        public bool IsLive => false;

        public bool Visible { get; set; } = true;

        private ILog Log
        {
            get { return m_Log; }
        }

        public void Dispose()
        {
            foreach (var sheet in m_SheetByName.Values)
            {
                sheet.Dispose();
            }
            // Sheets are disposed before the package that holds their worksheets.
            m_Package.Dispose();
            m_SheetByName = null;
            m_Book = null;
            m_Log = null;
            m_Package = null;
        }

        public bool TryGetSheet(string name, out IXlsSheet sheet, out string failureReason)
        {
            EPPlusSheet sheetFromDictionary;
            // The cache lookup uses the dictionary's default comparer, which is case-sensitive.
            if (m_SheetByName.TryGetValue(name, out sheetFromDictionary))
            {
                sheet = sheetFromDictionary;
                failureReason = null;
                return true;
            }

            // The existence test below ignores case, so "Data" and "data" can each get their own
            // cached wrapper for one worksheet.
            if (m_Book.Worksheets.Any(x => x.Name.Equals(name, StringComparison.InvariantCultureIgnoreCase)))
            {
                sheetFromDictionary = new EPPlusSheet(m_Log, m_Book.Worksheets[name], OnSheetRenamed);
                m_SheetByName.Add(name, sheetFromDictionary);
                sheet = sheetFromDictionary;
                failureReason = null;
                return true;
            }

            sheet = null;
            failureReason = Messages.XlsWorksheetDoesNotExist(name);
            Log.Debug(failureReason);
            return false;
        }

        public string GetFullFilenameUNC()
        {
            return m_FileName;
        }

        public bool IsSaved()
        {
            return true;
        }

        /// <summary>
        /// Writes the package with its in-memory edits to the file. The app's book dictionary is
        /// then re-keyed to the new name.
        /// </summary>
        public void SaveAs(string fullFilename)
        {
            m_Package.SaveAs(new FileInfo(fullFilename));
            // The old name is kept before it is overwritten, so the callback can remove the old
            // cache key.
            var oldValue = m_FileName;
            m_FileName = fullFilename;
            m_OnRename(oldValue, this);
        }

        public void StayOpen()
        {
        }

        public void SetSaved(bool value)
        {
        }

        public void DeleteNamedReference(string name, string scope)
        {
            // An empty scope means a workbook-level name. An empty name does nothing in either
            // branch.
            if (string.IsNullOrEmpty(scope))
            {
                DeleteGlobalNamedReference(name);
                return;
            }

            if (!string.IsNullOrEmpty(name))
            {
                DeleteLocalNamedReference(name, scope);
            }
        }

        private void DeleteGlobalNamedReference(string name)
        {
            if (!string.IsNullOrEmpty(name))
            {
                m_Book.Names.Remove(name);
            }
        }

        private void DeleteLocalNamedReference(string name, string sheetName)
        {
            // An unknown scope sheet is ignored without an error.
            if (m_Book.Worksheets.Any(x => x.Name.Equals(sheetName, StringComparison.InvariantCultureIgnoreCase)))
            {
                m_Book.Worksheets[sheetName].Names.Remove(name);
            }
        }

        public void SetNamedReference(string name, string scope, string referencedSheet, string referencedCell)
        {
            ExcelWorksheet desiredSheet;
            // The referenced sheet must match exactly, including case, because Contains compares
            // with ==.
            if (!Contains(referencedSheet, out desiredSheet))
            {
                throw new ArgumentException(
                    $"Failed to set named reference. Referenced worksheet '{referencedSheet}' is not contained in workbook.",
                    nameof(referencedSheet));
            }

            if (string.IsNullOrEmpty(scope))
            {
                // A null scope sheet makes the name workbook-level.
                var globalNamedCellReference
                    = new ExcelNamedRange(name, null, desiredSheet, referencedCell, 0);

                m_Book.Names.Add(name, globalNamedCellReference);
                return;
            }

            ExcelWorksheet desiredScopeSheet;
            if (!Contains(scope, out desiredScopeSheet))
            {
                throw new ArgumentException(
                    $"Failed to set named reference. Scoped worksheet '{scope}' is not contained in workbook.",
                    nameof(scope));
            }

            var scopedNamedCellReference
                = new ExcelNamedRange(name, desiredScopeSheet, desiredSheet, referencedCell, 0);

            // A scoped name lives in the scope sheet's collection but can point at another sheet,
            // e.g. "Total" scoped to "Summary" that refers to Data!B5.
            desiredScopeSheet.Names.Add(name, scopedNamedCellReference);
        }

        /// <summary>
        /// Matches names case-insensitively and returns the first match. With no scope, any name
        /// that has a worksheet counts; with a scope, only names local to that sheet count. Names
        /// without a worksheet are skipped.
        /// </summary>
        public bool TryResolveNamedReference(string name, string scope,
            out string referencedSheet, out string referencedCell)
        {
            referencedSheet = null;
            referencedCell = null;

            // The search starts in the workbook-level names and switches to the scope sheet's own
            // names when a scope is given. An unknown scope sheet returns false with both outputs
            // null.
            var names = m_Book.Names;
            if (!string.IsNullOrEmpty(scope))
            {
                var scopeSheet = m_Book.Worksheets.FirstOrDefault(x => x.Name.Equals(scope, StringComparison.InvariantCultureIgnoreCase));
                if (scopeSheet == null)
                    return false;
                names = scopeSheet.Names;
            }

            var found = false;
            foreach (var namedReference in names)
            {
                // Defined names are compared ordinally ignoring case, while sheet names use
                // invariant-culture rules.
                if (string.Compare(namedReference.Name, name, StringComparison.OrdinalIgnoreCase) != 0)
                    continue;
                // A name without a worksheet resets both outputs to null, so a search that finds
                // nothing leaves them null.
                if (!GetReferencedTarget(namedReference, out referencedSheet, out referencedCell))
                    continue;

                found = true;
                break;
            }

            return found;
        }

        public void SetDisplayAlerts(bool value)
        {
        }

        private bool Contains(string sheetName, out ExcelWorksheet sheet)
        {
            // Exact, case-sensitive match on the worksheet name.
            sheet = m_Book.Worksheets.FirstOrDefault(s => s.Name == sheetName);
            return sheet != null;
        }

        private bool GetReferencedTarget(ExcelNamedRange namedReference, out string targetSheet, out string targetCell)
        {
            if (namedReference.Worksheet != null)
            {
                targetSheet = namedReference.Worksheet.Name;
                targetCell = namedReference.Address;
                return true;
            }

            targetSheet = null;
            targetCell = null;
            return false;
        }

        private void OnSheetRenamed(string oldValue, EPPlusSheet sheet)
        {
            // Every key that equals the old name, ignoring case, is removed, because TryGetSheet
            // may have cached the sheet under several spellings. The list is copied first so the
            // dictionary is not changed while it is being enumerated.
            foreach (var key in m_SheetByName.Keys.Where(k => k.Equals(oldValue, StringComparison.InvariantCultureIgnoreCase)).ToList())
            {
                m_SheetByName.Remove(key);
            }
            // The new key is the worksheet's actual name. Add throws if that key is already
            // cached.
            m_SheetByName.Add(sheet.Name, sheet);
        }
    }
}
