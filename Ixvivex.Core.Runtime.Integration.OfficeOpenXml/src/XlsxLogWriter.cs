#region Using Directives

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Ixvivex.Core.Runtime.Logging;
using OfficeOpenXml;
using OfficeOpenXml.Table;

#endregion

namespace Ixvivex.Core.Runtime.Integration.OfficeOpenXml
{
    /// <summary>
    /// 	Xlsx log writer.
    /// </summary>
    public class XlsxLogWriter : IDiagnosticLogWriter
    {
        /// <summary>
        /// 	The columns.
        /// </summary>
        private readonly string[] m_Columns = { "Severity", "Message", "Details", "References" };

        /// <summary>
        /// 	The file name.
        /// </summary>
        private readonly string m_FileName;

        /// <summary>
        /// 	The Xls package.
        /// </summary>
        private readonly ExcelPackage m_XlsPackage;

        /// <summary>
        /// 	The base worksheet name.
        /// </summary>
        private string m_BaseWorksheetName;

        /// <summary>
        /// 	The current row index.
        /// </summary>
        private int m_CurrentRowIndex = 1;

        /// <summary>
        /// 	The current worksheet.
        /// </summary>
        private ExcelWorksheet m_Worksheet;

        /// <summary>
        /// 	The current worksheet index.
        /// </summary>
        private int m_WorksheetIndex;

        /// <summary>
        /// 	Whether references are written into separate columns.
        /// </summary>
        protected bool SeperateReferencesIntoColumns;


        /// <summary>
        /// 	Initializes a new instance of the <see cref="XlsxLogWriter" /> class.
        /// </summary>
        /// <param name="fileName"> File name. </param>
        /// <param name="worksheetName"> Worksheet name. </param>
        public XlsxLogWriter(string fileName, string worksheetName)
        {
            this.m_FileName = fileName;
            this.m_XlsPackage = new ExcelPackage();
            this.m_BaseWorksheetName = worksheetName;

            // The worksheet must exist before the header can be written into it.
            this.SetCurrentWorksheet();
            this.WriteHeader();
        }

        /// <summary>
        /// 	Sets the current worksheet.
        /// </summary>
        private void SetCurrentWorksheet()
        {
            var name = this.m_WorksheetIndex == 0
                ? this.m_BaseWorksheetName
                : this.m_BaseWorksheetName + this.m_WorksheetIndex;

            // Excel caps worksheet names at 31 characters; the base name is cut so the numeric
            // suffix still fits, e.g. a 35-character base with index 2 keeps its first 30
            // characters and appends "2".
            if (name.Length > 31)
            {
                var suffix = this.m_WorksheetIndex.ToString();
                name = this.m_BaseWorksheetName.Substring(0, 31 - suffix.Length) + suffix;
            }

            this.m_Worksheet = this.m_XlsPackage.Workbook.Worksheets.Add(name);
        }

        /// <summary>
        /// 	Gets the severities.
        /// </summary>
        /// <value> The severities. </value>
        public IEnumerable<Severity> Severities {
            get {
                // This writer accepts every severity; narrowing happens only through
                // SeverityFilter when the file is formatted.
                return new[] {
                    Severity.Debug,
                    Severity.Detailed,
                    Severity.Error,
                    Severity.Fatal,
                    Severity.Info,
                    Severity.Warning
                };
            }
        }

        /// <summary>
        /// 	Dispose this instance.
        /// </summary>
        public void Dispose()
        {
            // Formatting has to happen before saving, since the table and filter are only stored
            // at save time.
            this.FormatSheet();

            this.m_XlsPackage.SaveAs(new FileInfo(this.m_FileName));
            this.m_XlsPackage.Dispose();
        }


        /// <summary>
        /// 	Gets or sets the severity filter.
        /// </summary>
        /// <value> The severity filter, if empty or null, all severities are written. </value>
        public Severity[] SeverityFilter { get; set; }

        /// <summary>
        /// 	Increases the index of the current row.
        /// </summary>
        private void IncreaseCurrentRowIndex()
        {
            this.m_CurrentRowIndex++;

            // Rows run from 1 to 1,000,000 per worksheet, below Excel's limit of 1,048,576. Past
            // that a new sheet starts at row 1 with its own header, which then moves the index to
            // 2.
            if (this.m_CurrentRowIndex <= 1000000)
                return;

            this.m_CurrentRowIndex = 1;
            this.m_WorksheetIndex++;
            this.SetCurrentWorksheet();
            this.WriteHeader();
        }

        /// <summary>
        /// 	Writes the message.
        /// </summary>
        /// <param name="message"> Message. </param>
        public void WriteMessage(IDiagnosticMessage message)
        {
            // Double quotes in details are swapped for single quotes; null details are written as
            // an empty cell.
            var details = message.Details == null ? string.Empty : message.Details.Replace("\"", "\'");
            this.m_Worksheet.SetValue(this.m_CurrentRowIndex, 1, message.Code.Severity.Name);
            this.m_Worksheet.SetValue(this.m_CurrentRowIndex, 2, message.Code.Identifier);
            this.m_Worksheet.SetValue(this.m_CurrentRowIndex, 3, details);
            this.WriteReferencesString(message, 4);

            this.IncreaseCurrentRowIndex();
        }

        /// <summary>
        /// 	Writes the references of the message.
        /// </summary>
        /// <param name="message"> Message. </param>
        /// <param name="columnIndex"> First column index. </param>
        private void WriteReferencesString(IDiagnosticMessage message, int columnIndex)
        {
            if (!this.SeperateReferencesIntoColumns) {
                this.m_Worksheet.SetValue(this.m_CurrentRowIndex, columnIndex, this.GetReferencesAsString(message));
                return;
            }
            
            var currentColumn = columnIndex;
            foreach (var refKeyValue in message.References.Select(r => r.LogReferenceIdentifier).Where(x => !string.IsNullOrEmpty(x)))
            {
                var parts = refKeyValue.Split(':');
                // Only identifiers of the form key:value with exactly one colon get a column;
                // others are dropped in this mode.
                if (parts.Length != 2)
                    continue;

                // The header cell of each extra column is taken from the first reference that
                // lands there; later messages reuse it even if their key differs, since columns
                // are filled by position, not by key.
                if (this.m_Worksheet.Cells[1, currentColumn].Value == null) {
                    this.m_Worksheet.SetValue(1, currentColumn, parts[0]);
                }
                this.m_Worksheet.SetValue(this.m_CurrentRowIndex, currentColumn, parts[1]);
                currentColumn++;
            }
        }

        private string GetReferencesAsString(IDiagnosticMessage message)
        {
            var result = string.Empty;
            foreach (var refKeyValue in message.References.Select(r => r.LogReferenceIdentifier).Where(x => !string.IsNullOrEmpty(x))) {
                // Each reference gets a "  # " prefix, so two references give "  # a  # b"; with
                // no references the cell is empty.
                result += string.Format("  # {0}", refKeyValue);
            }

            return result.Replace("\"", "\'");
        }

        /// <summary>
        /// 	Writes the header.
        /// </summary>
        private void WriteHeader()
        {
            for (var columnIndex = 0; columnIndex < this.m_Columns.Length; columnIndex++) {
                var column = this.m_Columns[columnIndex];
                this.m_Worksheet.SetValue(this.m_CurrentRowIndex, columnIndex + 1, column);
            }

            // The header takes the current row, so data always starts on the row below it.
            this.IncreaseCurrentRowIndex();
        }

        /// <summary>
        /// 	Formats the sheet.
        /// </summary>
        private void FormatSheet()
        {
            // Row index points one past the last written row, so the table spans row 1 to the last
            // data row. Only the final worksheet is turned into a table; earlier sheets keep plain
            // cells.
            var excelAddress = new ExcelAddressBase(1, 1, this.m_CurrentRowIndex - 1, 4);

            var excelTable = this.m_Worksheet.Tables.Add(excelAddress, "table");
            excelTable.TableStyle = TableStyles.Light14;

            this.m_Worksheet.Column(1).AutoFit(5, 120);
            this.m_Worksheet.Column(2).AutoFit(5, 120);
            this.m_Worksheet.Column(3).Width = 120;
            this.m_Worksheet.Column(4).AutoFit(5, 120); 

            // append a filter for severity column if a severity filter is present
            if (this.m_CurrentRowIndex > 1 && this.SeverityFilter != null && this.SeverityFilter.Any()) {
                this.AppendFilterToSeverityColumn(excelTable);
            }

        }

        /// <summary>
        /// Appends a filter for severity column if a severity filter is present
        /// </summary>
        /// <param name="excelTable">Table.</param>
        private void AppendFilterToSeverityColumn(ExcelTable excelTable)
        {
            // EPPlus exposes no API for value filters on a table, so filterColumn and filters
            // elements are added to the table XML directly, in the table's own namespace, or Excel
            // would not recognise them.
            var ns = excelTable.TableXml.DocumentElement.NamespaceURI;
            var autoFilterNode = excelTable.TableXml.GetElementsByTagName("autoFilter")[0];
            if (autoFilterNode == null)
                return;

            var filterColumnNode = excelTable.TableXml.CreateElement("filterColumn", ns);
            // colId is zero-based within the table, so 0 targets the Severity column.
            filterColumnNode.SetAttribute("colId", "0");
            autoFilterNode.AppendChild(filterColumnNode);

            var filtersNode = excelTable.TableXml.CreateElement("filters", ns);
            filterColumnNode.AppendChild(filtersNode);

            foreach (var severity in SeverityFilter) {
                var severityFilterNode = excelTable.TableXml.CreateElement("filter", ns);
                severityFilterNode.SetAttribute("val", severity.Name);
                filtersNode.AppendChild(severityFilterNode);
            }

            try
            {
                // The XML filter only records the criteria; rows must also be hidden here so the
                // file opens already filtered. Row 1 is the header and is skipped.
                for (var i = 2; i < m_CurrentRowIndex; ++i)
                {
                    var cellSeverity = m_Worksheet.Cells[i, 1].Value as string;
                    // A row stays visible when its severity name matches any filter entry by
                    // exact, case-sensitive comparison.
                    if (SeverityFilter.All(x => x.Name != cellSeverity))
                    {
                        m_Worksheet.Row(i).Hidden = true;
                    }
                }
            }
            catch (ArgumentException)
            {
                //do nothing
            }
        }
    }
}
