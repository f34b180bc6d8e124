/*
 * Wraps one Excel workbook: it hands out sheet wrappers, reports saved state and visibility, and
 * resolves defined names to a sheet and an R1C1 cell. COM access goes through m_KB320369Bug, and
 * objects pulled from COM collections in the loops are released when they are not kept. Sheet
 * wrappers are cached in m_XlsSheets and remove themselves through the callback given when they
 * are created. Excel's sheet-change and before-close notifications become SheetChangedImpl and
 * Closing, and XlsApp listens to Closing to stop tracking the book. Defined names are read into
 * CachedName records, once per book when caching is on and on every lookup otherwise.
 */
namespace Vellalia.LiveLinks.Windows.Xls.Internal.Interop
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.InteropServices;
    using Vellalia.Core.Logging;
    using Vellalia.LiveLinks.Advanced;
    using Vellalia.LiveLinks.Utilities;
    using Vellalia.LiveLinks.Xls;
    using ExcelApplication = Microsoft.Office.Interop.Excel.Application;
    using ExcelName = Microsoft.Office.Interop.Excel.Name;
    using ExcelWorkbook = Microsoft.Office.Interop.Excel.Workbook;
    using ExcelWorksheet = Microsoft.Office.Interop.Excel.Worksheet;

    internal partial class XlsBook : XlsComClient, IXlsBook
    {
        /// <summary>
        /// Already wrapped sheets are checked first, then Excel's 1-based Worksheets collection is
        /// scanned. A matching worksheet is wrapped and cached rather than released, since the
        /// wrapper keeps it, and each non-matching one is released at once. Example: with sheets A,
        /// B and C and the name "B", A is released, B is wrapped and C is never fetched. The
        /// collection itself is released in finally, even on the early return.
        /// </summary>
        public bool TryGetSheet(string name, out IXlsSheet sheet, out string failureReason)
        {
            foreach (var s in m_XlsSheets)
            {
                if (s.HasName(name))
                {
                    failureReason = null;
                    sheet = s;
                    return true;
                }
            }

            var worksheets = m_Workbook.Worksheets;

            try
            {
                for (var i = 1; i <= worksheets.Count; i++)
                {
                    var excelSheet = (ExcelWorksheet)worksheets[i];

                    if (m_KB320369Bug.GetWorksheetName(excelSheet).SheetNameMatches(name))
                    {
                        failureReason = null;
                        var actualSheet = WrapAndAdd(excelSheet);
                        sheet = actualSheet;
                        return true;
                    }

                    ReleaseComObjectSafe(excelSheet);
                }
            }
            finally
            {
                ReleaseComObjectSafe(worksheets);
            }

            failureReason = Messages.XlsWorksheetDoesNotExist(name);
            sheet = null;
            return false;
        }

        public IXlsSheet ActiveSheet
        {
            get
            {
                // Resolves through TryGetSheet by name, so repeated reads return the same cached
                // wrapper.
                var sheetName = m_KB320369Bug.GetWorksheetName((ExcelWorksheet)m_Workbook.ActiveSheet);
                IXlsSheet actualSheet;
                string failureReason;

                if (TryGetSheet(sheetName, out actualSheet, out failureReason))
                {
                    return actualSheet;
                }
                else
                {
                    throw new InvalidOperationException(string.Format("Failed to get active sheet named {0} ({1}.", sheetName, failureReason));
                }
            }
        }

        public bool IsLive
        {
            get { return m_IsLive; }
        }

        public void SetSaved(bool value)
        {
            m_KB320369Bug.SetWorkbookSaved(m_Workbook, value);
        }

        public bool IsSaved()
        {
            return m_KB320369Bug.IsWorkbookSaved(m_Workbook);
        }

        public void SaveAs(string fullFilename)
        {
            m_KB320369Bug.SaveAs(m_Workbook, fullFilename);
        }

        /// <summary>
        /// Turns off closing on dispose; nothing here turns it back on.
        /// </summary>
        public void StayOpen()
        {
            m_CloseOnDispose = false;
        }

        /// <summary>
        /// Raised by WorkbookSheetChange.
        /// </summary>
        private event EventHandler<XlsSheetCellChangedEventArgs> SheetChangedImpl;

        /// <summary>
        /// Column and Row come from the target range, which reports its top-left cell, while the
        /// value, formula flag, error flag and text come from target[1,1]. A paste over B2:D4
        /// therefore reports column 2, row 2 and B2's value. An unknown formula or error state
        /// reads as false, and any failure is logged as fatal and rethrown.
        /// </summary>
        private void WorkbookSheetChange(object sh, Microsoft.Office.Interop.Excel.Range target)
        {
            try
            {
                var handler = SheetChangedImpl;

                if (handler != null)
                {
                    var firstCell = (Microsoft.Office.Interop.Excel.Range)target[1, 1];

                    handler(this, new XlsSheetCellChangedEventArgs(
                        target.Column,
                        target.Row,
                        m_KB320369Bug.GetValue(firstCell),
                        m_KB320369Bug.GetWorksheetName((ExcelWorksheet)sh), 
                        m_KB320369Bug.HasFormula(firstCell) ?? false,
                        IsValueError(firstCell) ?? false,
                        m_KB320369Bug.GetText(firstCell)
                        ));
                }
            }
            catch (Exception e)
            {
                Log.Fatal<XlsBook>("Failed to handle WorkbookSheetChange event.", e);
                throw;
            }
        }

        /// <summary>
        /// The removal callback lets a sheet wrapper drop itself from m_XlsSheets, after which
        /// TryGetSheet no longer returns it.
        /// </summary>
        private XlsSheet WrapAndAdd(ExcelWorksheet wks)
        {
            var actualSheet = new XlsSheet(Log, m_XlsApp, this, m_KB320369Bug, wks, x => m_XlsSheets.Remove(x));
            m_XlsSheets.Add(actualSheet);
            return actualSheet;
        }

        public string GetFullFilenameUNC()
        {
            // Converted to UNC form; XlsApp compares this against a source filename to find
            // tracked books.
            return FileHelper.GetUNCPath(m_KB320369Bug.GetWorkbookFullName(m_Workbook));
        }

        public bool Contains(string sheetName)
        {
            // Matches with SheetNameMatches across all worksheets, without touching the wrapper
            // cache.
            return m_Workbook.Worksheets.Cast<ExcelWorksheet>().Any(sheet => m_KB320369Bug.GetWorksheetName(sheet).SheetNameMatches(sheetName));
        }

        /// <summary>
        /// cancel is never set, so closing always proceeds; Closing subscribers are notified first.
        /// </summary>
        private void WorkbookBeforeClose(ref bool cancel)
        {
            try
            {
                OnClosing(new XlsBookClosingEventArgs());
            }
            catch (Exception e)
            {
                Log.Fatal<XlsBook>("Failed to handle WorkbookBeforeClose event.", e);
                throw;
            }
        }

        public event EventHandler<XlsBookClosingEventArgs> Closing;

        private void OnClosing(XlsBookClosingEventArgs e)
        {
            // Copied to a local so the delegate checked for null is the one invoked.
            var handler = Closing;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public void Close()
        {
            m_KB320369Bug.CloseWorkbook(m_Workbook);
        }

        public void DeleteNamedReference(string name, string scope)
        {
            m_KB320369Bug.DeleteNamedRange(m_Workbook, name, scope);
        }

        /// <summary>
        /// With no scope, the name is defined at workbook level; with a scope, it is defined on
        /// that worksheet, which must also exist. The referenced worksheet is released in finally.
        /// </summary>
        public void SetNamedReference(string name, string scope, string referencedSheet, string referencedCell)
        {
            if (!Contains(referencedSheet))
            {
                throw new ArgumentException(string.Format("Failed to set named reference. Referenced worksheet '{0}' is not contained in workbook.", referencedSheet), "referencedSheet");
            }

            var referencedWorksheet = (ExcelWorksheet)m_Workbook.Worksheets[referencedSheet];

            try
            {
                if (string.IsNullOrEmpty(scope))
                {
                    m_KB320369Bug.SetNamedRange(m_Workbook, referencedWorksheet, name, referencedCell);
                }
                else
                {
                    if (!Contains(scope))
                    {
                        throw new ArgumentException(string.Format("Failed to set named reference. Referenced worksheet '{0}' is not contained in workbook.", referencedSheet), "referencedSheet");
                    }

                    var scopeWorksheet = (ExcelWorksheet)m_Workbook.Worksheets[scope];
                    m_KB320369Bug.SetNamedRange(scopeWorksheet, referencedWorksheet, name, referencedCell);
                }
            }
            finally
            {
                ReleaseComObjectSafe(referencedWorksheet);
            }
        }

        /// <summary>
        /// Matches a stored name of the form Sheet!Name or 'Sheet'!Name, ignoring case. Example:
        /// nameName "'Data'!Rate", value "Rate" and sheet "Data" match the quoted form. A null or
        /// empty sheet always gives false, so the caller handles workbook-level names.
        /// </summary>
        public static bool MatchesWithWorksheetName(string nameName, string value, string definingSheetOrNull)
        {
            if (string.IsNullOrEmpty(definingSheetOrNull))
            {
                return false;
            }

            return nameName.StringsMatchOrdinalIgnoreCase(string.Format(m_LocalWorkbookRangeFormat, definingSheetOrNull, value)) ||
                   nameName.StringsMatchOrdinalIgnoreCase(string.Format(m_ExternalWorkbookRangeFormat, definingSheetOrNull, value));
        }

        /// <summary>
        /// Immutable snapshot of one defined name: its name as Excel reports it, the target sheet
        /// and the target cell in R1C1 form.
        /// </summary>
        private class CachedName
        {
            public CachedName(string name, string sheet, string cell)
            {
                m_Name = name;
                m_Sheet = sheet;
                m_Cell = cell;
            }

            public string Name
            {
                get { return m_Name; }
            }

            public string Sheet
            {
                get { return m_Sheet; }
            }

            public string Cell
            {
                get { return m_Cell; }
            }

            private readonly string m_Name;
            private readonly string m_Sheet;
            private readonly string m_Cell;
        }

        /// <summary>
        /// Walks Names by 1-based index and skips names whose value contains #REF! or #NAME?, names
        /// starting with _xlfn, names that don't refer to a range, and ranges that can't be
        /// converted to R1C1. Each Name and range is released in finally. COM and cast failures
        /// become LiveLinkException.
        /// </summary>
        private List<CachedName> GetAllNames()
        {
            var result = new List<CachedName>();

            try
            {
                var names = m_KB320369Bug.GetNames(m_Workbook);

                try
                {
                    for (var i = 1; i <= names.Count; i++)
                    {
                        var name = m_KB320369Bug.GetName(names, i);

                        CachedName cachedName = null;

                        try
                        {
                            if (!ContainsError(name))
                            {
                                Microsoft.Office.Interop.Excel.Range rngRefersToRange;
                                string error;
                                if (!m_KB320369Bug.TryGetNameRefersToRange(name, out rngRefersToRange, out error))
                                {
                                    Log.Debug<XlsBook>("Skipping invalid name '" + m_KB320369Bug.GetNameValue(name) + "', value is '" + m_KB320369Bug.GetValue(name) + ". Error: " + error);
                                    // continue still runs the outer finally, which releases name.
                                    continue;
                                }

                                try
                                {
                                    var sheet = m_KB320369Bug.GetWorksheetName(rngRefersToRange.Worksheet);

                                    string cellReference;
                                    // Only the range's row and column are stored, as an R1C1
                                    // reference.
                                    if (XlsHelper.TryConvertToR1C1Format(m_KB320369Bug.GetRow(rngRefersToRange), m_KB320369Bug.GetColumn(rngRefersToRange), out cellReference))
                                    {
                                        cachedName = new CachedName(
                                            m_KB320369Bug.GetNameValue(name),
                                            sheet,
                                            cellReference
                                            );
                                    }
                                }
                                finally
                                {
                                    ReleaseComObjectSafe(rngRefersToRange);
                                }
                            }
                            else
                            {
                                Log.Debug<XlsBook>("Skipping invalid name '" + m_KB320369Bug.GetNameValue(name) + "', value is '" + m_KB320369Bug.GetValue(name) + ".");
                            }
                        }
                        finally
                        {
                            ReleaseComObjectSafe(name);
                        }

                        if (cachedName != null)
                        {
                            result.Add(cachedName);
                        }
                    }
                }
                finally
                {
                    ReleaseComObjectSafe(names);
                }
            }
            catch (COMException e)
            {
                Log.Fatal<XlsBook>("Failed to access Excel while attempting to enumerate names.", e);
                throw new LiveLinkException(Messages.XlsFailedToAccessExcel(), e);
            }
            catch (InvalidCastException e)
            {
                Log.Fatal<XlsBook>("Failed to access Excel while attempting to enumerate names.", e);
                throw new LiveLinkException(Messages.XlsFailedToAccessExcel(), e);
            }

            return result;
        }

        private bool ContainsError(ExcelName name)
        {
            // The value is upper-cased, so #ref! also matches; the _xlfn prefix check is
            // case-sensitive.
            return m_KB320369Bug.GetValue(name).ToUpper().Contains("#REF!") ||
                    m_KB320369Bug.GetValue(name).ToUpper().Contains("#NAME?") ||
                    m_KB320369Bug.GetName(name).StartsWith("_xlfn");
        }

        /// <summary>
        /// Scans names in order. A sheet-qualified match for the scope wins and stops the scan.
        /// With no scope, each plain name match is taken and the scan continues, so the last one
        /// wins. Example: scope "Data" and name "Rate" return "Data!Rate", but an unqualified
        /// "Rate" is not considered when a scope is given. With caching on, the list is read once
        /// and reused.
        /// </summary>
        public bool TryResolveNamedReference(string name, string scope, out string referencedSheet, out string referencedCell)
        {
            List<CachedName> namesCached;
            if (m_CacheDefinedNames)
            {
                if (m_CachedNames == null)
                {
                    m_CachedNames = GetAllNames();
                }

                namesCached = m_CachedNames;
            }
            else
            {
                namesCached = GetAllNames();
            }

            CachedName definition = null;

            foreach (var cachedName in namesCached)
            {
                if (MatchesWithWorksheetName(cachedName.Name, name, scope))
                {
                    definition = cachedName;
                    break;
                }

                if (string.IsNullOrEmpty(scope))
                {
                    if (cachedName.Name.StringsMatchOrdinalIgnoreCase(name))
                    {
                        // First, is the name is a GLOBAL (workbook) level name.
                        // Second, it's use within a scope, within a formula, but not fully qualified with the scope (as standard refererece notation).
                        definition = cachedName;
                    }
                }
            }

            if (definition != null)
            {
                referencedSheet = definition.Sheet;
                referencedCell = definition.Cell;
                return true;
            }

            referencedSheet = null;
            referencedCell = null;
            return false;
        }

        /// <summary>
        /// Uses Excel's WorksheetFunction IsError; XlsCell and WorkbookSheetChange read a null
        /// result as false.
        /// </summary>
        public bool? IsValueError(object range)
        {
            var wrksFunc = m_KB320369Bug.GetWorksheetFunction(m_Workbook.Application);

            return m_KB320369Bug.IsError(wrksFunc, range);
        }

        /// <summary>
        /// Visibility belongs to the Excel application, so setting it affects every workbook in
        /// that instance.
        /// </summary>
        public bool Visible
        {
            get
            {
                return m_KB320369Bug.GetVisibility(m_Workbook.Application);
            }

            set
            {
                m_KB320369Bug.SetVisibility(m_Workbook.Application, value);
            }
        }

        public void SetDisplayAlerts(bool value)
        {
            // Also application-wide, not per workbook.
            m_KB320369Bug.SetApplicationDisplayAlerts(m_Workbook.Application, value);
        }

        /// <summary>
        /// {0} is the sheet and {1} the name; the second form quotes the sheet name.
        /// </summary>
        private const string m_LocalWorkbookRangeFormat = "{0}!{1}";
        private const string m_ExternalWorkbookRangeFormat = "'{0}'!{1}";

        private readonly XlsApp m_XlsApp;
        private readonly ExcelWorkbook m_Workbook;
        private bool m_CloseOnDispose;
        private readonly bool m_IsLive;
        private readonly bool m_CacheDefinedNames;
        /// <summary>
        /// Null until the first lookup with caching on.
        /// </summary>
        private List<CachedName> m_CachedNames;

        /// <summary>
        /// Sheet wrappers handed out so far; entries remove themselves through the callback.
        /// </summary>
        private readonly List<XlsSheet> m_XlsSheets = new List<XlsSheet>();
        private readonly KB320369Bug m_KB320369Bug;
        private bool m_SheetChangeRegistered;
    }
}
