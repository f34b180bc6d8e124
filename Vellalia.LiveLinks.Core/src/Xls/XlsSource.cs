using System;
using System.Text.RegularExpressions;
using System.Xml;
using Vellalia.LiveLinks.Utilities;

namespace Vellalia.LiveLinks.Xls
{
    /// <summary>
    /// A cell of a spreadsheet file, addressed by sheet and cell or by a defined name and its scope.
    /// Cells are held as A1 references: "R2C3" (Excel's link data) becomes "C2", and a sheet prefix
    /// or '$' signs ("'Data'!$B$2") are dropped. Unlike the base class, file, sheet and cell take
    /// part in equality (without regard to case).
    /// </summary>
    public class XlsSource : LiveLinkSource
    {
        private static readonly Regex m_R1C1 = new Regex(@"^R(\d+)C(\d+)$", RegexOptions.IgnoreCase);

        private readonly string m_Filename;
        private readonly string m_Sheet;
        private readonly string m_Cell;

        public XlsSource(string filename, string sheet, string cell)
            : this(filename, sheet, cell, null, null)
        {
        }

        public XlsSource(string filename, string sheet, string cell, string name, string scope)
            : base(LiveLinkSourceType.Xls, name, scope)
        {
            m_Filename = filename ?? string.Empty;
            m_Sheet = sheet ?? string.Empty;
            m_Cell = ToA1(cell ?? string.Empty);
        }

        public string Filename
        {
            get { return m_Filename; }
        }

        public string Sheet
        {
            get { return m_Sheet; }
        }

        public string Cell
        {
            get { return m_Cell; }
        }

        public bool Exists
        {
            get { return FileHelper.FileExists(m_Filename); }
        }

        /// <summary>
        /// A file and either a name or sheet and cell; a name is resolved to its cell on update.
        /// </summary>
        public override bool Valid
        {
            get { return !string.IsNullOrEmpty(m_Filename) && (IsNamed || (!string.IsNullOrEmpty(m_Sheet) && !string.IsNullOrEmpty(m_Cell))); }
        }

        /// <summary>
        /// The file, then the name or the reference, e.g. "C:\data\a.xlsx#Data!B2".
        /// </summary>
        public override string Url
        {
            get { return string.Format("{0}#{1}", m_Filename, IsNamed ? Name : ValueUrl); }
        }

        public override string ResourceUrl
        {
            get { return m_Filename; }
        }

        public override string ValueUrl
        {
            get { return string.Format("{0}!{1}", m_Sheet, m_Cell); }
        }

        public XlsSource CloneForNewFilename(string filename)
        {
            return new XlsSource(filename, m_Sheet, m_Cell, Name, Scope);
        }

        public XlsSource CloneForNewSheet(string sheet)
        {
            return new XlsSource(m_Filename, sheet, m_Cell, Name, Scope);
        }

        public XlsSource CloneForNewSheetAndCell(string sheet, string cell)
        {
            return new XlsSource(m_Filename, sheet, cell, Name, Scope);
        }

        public override void WriteXmlSourceElement(XmlWriter xmlWriter)
        {
            xmlWriter.WriteStartElement("source");
            xmlWriter.WriteAttributeString("type", SourceType.Id);
            xmlWriter.WriteAttributeString("filename", m_Filename);
            xmlWriter.WriteAttributeString("sheet", m_Sheet);
            xmlWriter.WriteAttributeString("cell", m_Cell);
            xmlWriter.WriteAttributeString("name", Name);
            xmlWriter.WriteAttributeString("scope", Scope);
            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Reads the element that WriteXmlSourceElement wrote.
        /// </summary>
        internal static XlsSource FromXml(XmlReader reader)
        {
            reader.MoveToContent();
            return new XlsSource(reader.GetAttribute("filename"), reader.GetAttribute("sheet"), reader.GetAttribute("cell"),
                reader.GetAttribute("name"), reader.GetAttribute("scope"));
        }

        public override bool Equals(object obj)
        {
            var other = obj as XlsSource;
            return base.Equals(obj) && other != null &&
                   StringHelper.StringsMatchOrdinalIgnoreCase(m_Filename, other.m_Filename) &&
                   StringHelper.StringsMatchOrdinalIgnoreCase(m_Sheet, other.m_Sheet) &&
                   StringHelper.StringsMatchOrdinalIgnoreCase(m_Cell, other.m_Cell);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int result = base.GetHashCode();
                result = result * 397 ^ StringComparer.OrdinalIgnoreCase.GetHashCode(m_Filename);
                result = result * 397 ^ StringComparer.OrdinalIgnoreCase.GetHashCode(m_Sheet);
                result = result * 397 ^ StringComparer.OrdinalIgnoreCase.GetHashCode(m_Cell);
                return result;
            }
        }

        public override string ToString()
        {
            return Url;
        }

        private static string ToA1(string cell)
        {
            cell = cell.Substring(cell.LastIndexOf('!') + 1).Replace("$", string.Empty);
            Match r1c1 = m_R1C1.Match(cell);
            return r1c1.Success && XlsHelper.TryConvertToR1C1Format(int.Parse(r1c1.Groups[1].Value), int.Parse(r1c1.Groups[2].Value), out string a1)
                ? a1
                : cell;
        }
    }
}
