// Stands in for Infragistics.Documents.Excel.Workbook and its collections (Infragistics spreadsheet
// reader); reads and changes the workbook through EPPlus.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using OfficeOpenXml;

namespace Infragistics.Documents.Excel
{
    public enum CellReferenceMode
    {
        A1,
        R1C1
    }

    public class Workbook
    {
        private readonly ExcelPackage m_Package;

        private Workbook(ExcelPackage package)
        {
            m_Package = package;
            Worksheets = new WorksheetCollection(this);
            NamedReferences = new NamedReferencesCollection(this);
        }

        /// <summary>
        /// Reads the whole stream; data that is no Office Open XML workbook (.xls among it) is
        /// refused with an InvalidOperationException.
        /// </summary>
        public static Workbook Load(Stream stream, bool verifyFormulas)
        {
            try
            {
                return new Workbook(new ExcelPackage(stream));
            }
            catch (InvalidDataException e)
            {
                throw new InvalidOperationException("The data is not a workbook of a supported format.", e);
            }
        }

        /// <summary>
        /// Writes the workbook with all changes made in memory to the file, replacing it if it
        /// exists.
        /// </summary>
        public void Save(string fileName)
        {
            m_Package.SaveAs(new FileInfo(fileName));
        }

        public WorksheetCollection Worksheets { get; private set; }

        public NamedReferencesCollection NamedReferences { get; private set; }

        internal ExcelWorkbook Inner
        {
            get { return m_Package.Workbook; }
        }
    }

    public class WorksheetCollection : IEnumerable<Worksheet>
    {
        private readonly Workbook m_Workbook;

        internal WorksheetCollection(Workbook workbook)
        {
            m_Workbook = workbook;
        }

        /// <summary>
        /// Sheet names are matched without regard to case, as in Excel.
        /// </summary>
        public Worksheet this[string name]
        {
            get { return new Worksheet(m_Workbook.Inner.Worksheets.First(x => x.Name.Equals(name, StringComparison.OrdinalIgnoreCase))); }
        }

        public bool Exists(string name)
        {
            return m_Workbook.Inner.Worksheets.Any(x => x.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
        }

        public IEnumerator<Worksheet> GetEnumerator()
        {
            return m_Workbook.Inner.Worksheets.Select(x => new Worksheet(x)).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// The names of the workbook followed by those defined on single worksheets.
    /// </summary>
    public class NamedReferencesCollection : IEnumerable<NamedReference>
    {
        private readonly Workbook m_Workbook;

        internal NamedReferencesCollection(Workbook workbook)
        {
            m_Workbook = workbook;
        }

        /// <summary>
        /// formula is a reference such as "=Data!B2" or "='My Data'!B2" (an inner ' doubled); a sheet
        /// name that needs quotes but has none is refused with an ArgumentException, as in Excel.
        /// scope is the worksheet the name is defined on.
        /// </summary>
        public NamedReference Add(string name, string formula, CellReferenceMode cellReferenceMode)
        {
            return new NamedReference(m_Workbook, m_Workbook.Inner.Names.Add(name, GetReferencedRange(formula)));
        }

        public NamedReference Add(string name, string formula, CellReferenceMode cellReferenceMode, Worksheet scope)
        {
            return new NamedReference(scope, scope.Inner.Names.Add(name, GetReferencedRange(formula)));
        }

        public void Remove(NamedReference namedReference)
        {
            var scope = namedReference.Scope as Worksheet;
            (scope == null ? m_Workbook.Inner.Names : scope.Inner.Names).Remove(namedReference.Name);
        }

        public IEnumerator<NamedReference> GetEnumerator()
        {
            IEnumerable<NamedReference> workbookNames = m_Workbook.Inner.Names.Select(x => new NamedReference(m_Workbook, x));
            IEnumerable<NamedReference> worksheetNames = m_Workbook.Worksheets.SelectMany(sheet => sheet.Inner.Names.Select(x => new NamedReference(sheet, x)));
            return workbookNames.Concat(worksheetNames).ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private ExcelRangeBase GetReferencedRange(string formula)
        {
            string reference = formula.TrimStart('=');
            int separator = reference.LastIndexOf('!');
            string sheetName = reference.Substring(0, separator);
            if (sheetName.Length > 1 && sheetName.StartsWith("'") && sheetName.EndsWith("'"))
            {
                sheetName = sheetName.Substring(1, sheetName.Length - 2).Replace("''", "'");
            }
            else if (sheetName.Any(c => !char.IsLetterOrDigit(c) && c != '_' && c != '.'))
            {
                throw new ArgumentException($"'{formula}' is no valid formula: the sheet name needs quotes.", nameof(formula));
            }
            return m_Workbook.Worksheets[sheetName].Inner.Cells[reference.Substring(separator + 1)];
        }
    }

    /// <summary>
    /// Scope is the Workbook or the Worksheet the name is defined on. A name for one cell has a
    /// ReferencedCell, one for several cells a ReferencedRegion; a name that refers to nothing
    /// valid has neither.
    /// </summary>
    public class NamedReference
    {
        private readonly ExcelNamedRange m_Name;

        internal NamedReference(object scope, ExcelNamedRange name)
        {
            m_Name = name;
            Scope = scope;
            if (name.Worksheet == null)
            {
                return;
            }

            var worksheet = new Worksheet(name.Worksheet);
            if (name.Start.Row == name.End.Row && name.Start.Column == name.End.Column)
            {
                ReferencedCell = new WorksheetCell(worksheet, name.Start.Row - 1, name.Start.Column - 1);
            }
            else
            {
                ReferencedRegion = new WorksheetRegion(worksheet, name.Start.Row - 1, name.Start.Column - 1);
            }
        }

        public string Name
        {
            get { return m_Name.Name; }
        }

        public object Scope { get; private set; }

        public WorksheetCell ReferencedCell { get; private set; }

        public WorksheetRegion ReferencedRegion { get; private set; }
    }
}
