/*
 * Writes a two-entry diagnostic log through XlsxLogWriter into a temporary workbook and reads it
 * back with EPPlus to check the table's range, its header and data cells, and the severity filter.
 * Each test instance gets its own file name from a new GUID, and Dispose deletes that file after
 * the test.
 */
using System;
using System.IO;
using System.Linq;
using Ixvivex.Core.Runtime.Logging;
using OfficeOpenXml;
using Xunit;

namespace Ixvivex.Core.Runtime.Integration.OfficeOpenXml.Tests
{
    public class XlsxLogWriterTests : IDisposable
    {
        private readonly string m_File = Path.Combine(Path.GetTempPath(), "diagnostic-" + Guid.NewGuid().ToString("N") + ".xlsx");

        public void Dispose()
        {
            File.Delete(m_File);
        }

        /// <summary>
        /// The tests open the workbook only after this returns, when the log has been disposed. The
        /// first entry passes two references and the second passes one, which gives data rows 2 and
        /// 3 below the header row.
        /// </summary>
        private void WriteImportLog(Func<IDiagnosticLogWriter> createWriter)
        {
            using (var log = new DiagnosticLog("import", createWriter))
            {
                log.Add(new LogCode("Flow without unit", Severity.Warning), "Flow \"water\" has no unit", new[] { "process:P1", "arrow:A7" });
                log.Add(new LogCode("Calculation failed", Severity.Error), "Division by zero", "process:P2");
            }
        }

        [Fact]
        public void DiagnosticLogIsWrittenToAnXlsxTable()
        {
            WriteImportLog(() => new XlsxLogWriter(m_File, "Import log"));

            using (var package = new ExcelPackage(new FileInfo(m_File)))
            {
                var sheet = package.Workbook.Worksheets["Import log"];
                var table = sheet.Tables["table"];
                // One header row plus two entries, over four columns, gives the range A1:D3.
                Assert.Equal("A1:D3", table.Address.Address);
                Assert.Equal(new object[] { "Severity", "Message", "Details", "References" }, Enumerable.Range(1, 4).Select(c => sheet.Cells[1, c].Value));
                // The expected cells show three things: double quotes in the message become single
                // quotes, the log code's name goes in the Message column while the message text
                // goes in Details, and each reference is written as two spaces, a hash and a
                // space, all run together.
                Assert.Equal(new object[] { Severity.Warning.Name, "Flow without unit", "Flow 'water' has no unit", "  # process:P1  # arrow:A7" }, Enumerable.Range(1, 4).Select(c => sheet.Cells[2, c].Value));
                Assert.Equal(new object[] { Severity.Error.Name, "Calculation failed", "Division by zero", "  # process:P2" }, Enumerable.Range(1, 4).Select(c => sheet.Cells[3, c].Value));
            }
        }

        [Fact]
        public void SeverityFilterHidesRowsOfOtherSeverities()
        {
            // With only Error in the filter, row 2 (the warning) must be hidden and row 3 must
            // stay visible, and the table's XML must carry a filter on the Error name.
            WriteImportLog(() => new XlsxLogWriter(m_File, "Import log") { SeverityFilter = new[] { Severity.Error } });

            using (var package = new ExcelPackage(new FileInfo(m_File)))
            {
                var sheet = package.Workbook.Worksheets["Import log"];
                Assert.True(sheet.Row(2).Hidden);
                Assert.False(sheet.Row(3).Hidden);
                Assert.Contains("<filter val=\"" + Severity.Error.Name + "\"", sheet.Tables["table"].TableXml.OuterXml);
            }
        }
    }
}
