/*
 * Wraps an Infragistics Workbook that was loaded from a file so it can be used through IXlsBook.
 * Sheets are wrapped only when TryGetSheet first asks for them, and each wrapper is cached under
 * the name used to find it. Each wrapper gets OnSheetRenamed so the cache can be rekeyed. SaveAs
 * writes the workbook and then tells the owner through the onRename callback given to the
 * constructor. Named references are added, removed and resolved directly in the workbook's
 * NamedReferences collection, where a scope is a worksheet name, or null or empty for workbook
 * scope.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Vellalia.Core.Logging;
using Vellalia.LiveLinks.Advanced;
using Vellalia.LiveLinks.Utilities;
using Vellalia.LiveLinks.Xls;
using Infragistics.Documents.Excel;

namespace Vellalia.LiveLinks.Windows.Xls.Internal.InfragisticsAdapter
{
    /// <summary>
    /// File-based book: nothing is live, always reported saved and visible, and change and closing
    /// events are never raised.
    /// </summary>
    internal class InfragisticsBook : IXlsBook
    {
        /// <summary>
        /// Cache of sheet wrappers keyed by the name they were looked up with. It uses the default
        /// comparer, so keys are case-sensitive, even though OnSheetRenamed removes keys ignoring
        /// case.
        /// </summary>
        private readonly Dictionary<string, InfragisticsSheet> m_SheetByName = new Dictionary<string, InfragisticsSheet>();
        private readonly ILog m_Log;
        /// <summary>
        /// Not readonly because SaveAs replaces it, and GetFullFilenameUNC returns it unchanged.
        /// </summary>
        private string m_Filename;
        private readonly Workbook m_Book;
        /// <summary>
        /// Invoked by SaveAs with the previous filename and this book, after the file has been
        /// written and m_Filename already holds the new name.
        /// </summary>
        private readonly Action<string, InfragisticsBook> m_OnRename;

        public InfragisticsBook(ILog log, string filename, Workbook book, Action<string, InfragisticsBook> onRename)
        {
            m_Log = log;
            m_Filename = filename;
            m_Book = book;
            m_OnRename = onRename;
        }

        private ILog Log => m_Log;

        /// <summary>
        /// Only the wrappers created so far by TryGetSheet are disposed; nothing else is released
        /// here.
        /// </summary>
        public void Dispose()
        {
            foreach (InfragisticsSheet sheet in m_SheetByName.Values)
                sheet.Dispose();
        }

        /// <summary>
        /// Rekeys the cache when a wrapper reports a rename. Every key equal to oldValue ignoring
        /// case is dropped, then the sheet is added under its current Name. For example, with key
        /// "data", oldValue "Data" and new name "Summary", "data" is removed and "Summary" is
        /// added. Dictionary.Add throws ArgumentException if the new name is already a key.
        /// </summary>
        private void OnSheetRenamed(string oldValue, InfragisticsSheet sheet)
        {
            // ToList copies the matching keys first, so removing them does not change the
            // dictionary while it is being enumerated.
            foreach (var key in m_SheetByName.Keys.Where(k => k.Equals(oldValue, StringComparison.InvariantCultureIgnoreCase)).ToList())
            {
                m_SheetByName.Remove(key);
            }
            m_SheetByName.Add(sheet.Name, sheet);
        }

        /// <summary>
        /// Calling twice with the same name returns the same wrapper instance, because the first
        /// successful lookup caches it. On failure, sheet is null and the reason is also written to
        /// the debug log.
        /// </summary>
        public bool TryGetSheet(string name, out IXlsSheet sheet, out string failureReason)
        {
            if (m_SheetByName.TryGetValue(name, out InfragisticsSheet infragisticsSheet))
            {
                sheet = infragisticsSheet;
                failureReason = null;
                return true;
            }

            if (m_Book.Worksheets.Exists(name))
            {
                infragisticsSheet = new InfragisticsSheet(m_Log, m_Book.Worksheets[name], OnSheetRenamed);
                m_SheetByName.Add(name, infragisticsSheet);
                sheet = infragisticsSheet;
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
            return m_Filename;
        }

        public bool IsSaved()
        {
            return true;
        }

        /// <summary>
        /// Writes the workbook with its in-memory edits to the file and then points this book at
        /// it.
        /// </summary>
        public void SaveAs(string fullFilename)
        {
            // The save runs first, so if it throws, the filename and the callback are left
            // untouched.
            m_Book.Save(fullFilename);
            string oldValue = m_Filename;
            m_Filename = fullFilename;
            m_OnRename(oldValue, this);
        }

        public void StayOpen()
        {
            //not applicable
        }


        public event EventHandler<XlsSheetCellChangedEventArgs> SheetChanged;

        public event EventHandler<XlsBookClosingEventArgs> Closing;

        public void SetSaved(bool value)
        {
            //not applicable
        }

        /// <summary>
        /// Does nothing when no reference matches.
        /// </summary>
        public void DeleteNamedReference(string name, string scope)
        {
            foreach (NamedReference namedReference in m_Book.NamedReferences)
            {
                // Only the first match with exact case-sensitive name and matching scope is
                // removed.
                if (namedReference.Name == name && HasScope(namedReference, scope))
                {
                    m_Book.NamedReferences.Remove(namedReference);
                    // Returning right after Remove means the foreach never continues over the
                    // collection it just changed.
                    return;
                }
            }
        }

        private bool HasScope(NamedReference namedReference, string scope)
        {
            // An empty or null scope means workbook scope; otherwise the scope must be a worksheet
            // with exactly that name.
            if (string.IsNullOrEmpty(scope) && namedReference.Scope is Workbook)
            {
                return true;
            }
            // Worksheet names are compared ordinally and case-sensitively here, unlike in
            // TryResolveNamedReference.
            return namedReference.Scope is Worksheet worksheet && worksheet.Name == scope;
        }

        /// <summary>
        /// Both the referenced sheet and the scope sheet must match an existing worksheet name
        /// exactly, via Contains; referencedCell is inserted into the formula as given.
        /// </summary>
        public void SetNamedReference(string name, string scope, string referencedSheet, string referencedCell)
        {
            if (!Contains(referencedSheet, out Worksheet referencedWorksheet))
            {
                throw new ArgumentException($"Failed to set named reference. Referenced worksheet '{referencedSheet}' is not contained in workbook.", nameof(referencedSheet));
            }
            // A formula such as "='Data'!B2"; the sheet name is always quoted, with any inner '
            // doubled.
            string formula = $"='{referencedSheet.Replace("'", "''")}'!{referencedCell}";
            // A null or empty scope creates a workbook-scoped name, the same rule HasScope uses
            // when deleting.
            if (string.IsNullOrEmpty(scope))
            {
                m_Book.NamedReferences.Add(name, formula, CellReferenceMode.A1);
                return;
            }
            if (!Contains(scope, out Worksheet scopedWorksheet))
            {
                throw new ArgumentException($"Failed to set named reference. Scoped worksheet '{scope}' is not contained in workbook.", nameof(scope));
            }
            m_Book.NamedReferences.Add(name, formula, CellReferenceMode.A1, scopedWorksheet);
        }

        private bool Contains(string sheetName, out Worksheet sheet)
        {
            // Ordinal, case-sensitive match; sheet is null when no worksheet has that name.
            sheet = m_Book.Worksheets.FirstOrDefault(s => s.Name == sheetName);
            return sheet != null;
        }

        /// <summary>
        /// Both outs are null and the result is false when nothing matches. Example: "Total" is
        /// workbook-scoped to Data!B2 and "total" is scoped to Sheet2 at Sheet2!C3. Scope "sheet2"
        /// yields Sheet2 and C3. A null scope skips the sheet-scoped entry and yields Data and B2.
        /// Scope "Other" yields false, since the workbook-scoped hit needs an empty scope.
        /// </summary>
        public bool TryResolveNamedReference(string name, string scope, out string referencedSheet, out string referencedCell)
        {
            referencedSheet = null;
            referencedCell = null;
            bool result = false;
            foreach (NamedReference namedReference in m_Book.NamedReferences)
            {
                // Names match case-insensitively; a workbook-scoped hit is kept but the search
                // continues, so a later matching sheet-scoped name can still end the loop.
                if (string.Compare(namedReference.Name, name, StringComparison.OrdinalIgnoreCase) == 0 && GetReferencedTarget(namedReference, out string sheet, out string cell))
                {
                    if (namedReference.Scope is Worksheet s)
                    {
                        // A sheet-scoped name for a different sheet is skipped and leaves the out
                        // values as they were.
                        if (string.Compare(s.Name, scope, StringComparison.OrdinalIgnoreCase) != 0)
                        {
                            continue;
                        }
                        referencedSheet = sheet;
                        referencedCell = cell;
                        result = true;
                        break;
                    }
                    // A workbook-scoped match counts only when no scope was asked for, and a later
                    // workbook-scoped match overwrites an earlier one.
                    if (string.IsNullOrEmpty(scope))
                    {
                        referencedSheet = sheet;
                        referencedCell = cell;
                        result = true;
                    }
                }
            }
            return result;
        }

        public bool IsLive => false;

        public bool Visible
        {
            get { return true; }
            set { } //nothing to do
        }

        public void SetDisplayAlerts(bool value)
        {
            //no need to implement for this adapter
        }

        /// <summary>
        /// ReferencedCell is checked before ReferencedRegion. When both are null, the method
        /// returns false, so TryResolveNamedReference ignores that name.
        /// </summary>
        private bool GetReferencedTarget(NamedReference namedReference, out string targetSheet, out string targetCell)
        {
            if (namedReference.ReferencedCell != null)
            {
                WorksheetCell targetWorksheetCell = namedReference.ReferencedCell;
                targetSheet = targetWorksheetCell.Worksheet.Name;
                // Gives a relative A1 address without sheet name, like "B2".
                targetCell = WorksheetCell.GetCellAddressString(targetWorksheetCell.Worksheet.Rows[targetWorksheetCell.RowIndex], targetWorksheetCell.ColumnIndex, CellReferenceMode.A1, false, true, true);
                return true;
            }
            if (namedReference.ReferencedRegion != null)
            {
                WorksheetRegion targetWorksheetRegion = namedReference.ReferencedRegion;
                // The sheet name is taken from the region's own worksheet, so it may differ from
                // any scope the name was defined in.
                targetSheet = targetWorksheetRegion.Worksheet.Name;
                // A region resolves to its top-left cell only.
                targetCell = WorksheetCell.GetCellAddressString(targetWorksheetRegion.Worksheet.Rows[targetWorksheetRegion.FirstRow], targetWorksheetRegion.FirstColumn, CellReferenceMode.A1, false, true, true);
                return true;
            }
            targetSheet = null;
            targetCell = null;
            return false;
        }
    }
}
