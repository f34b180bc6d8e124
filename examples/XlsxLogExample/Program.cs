using System;
using System.IO;
using System.Linq;
using System.Xml;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Integration.OfficeOpenXml;
using Ixvivex.Core.Runtime.Logging;
using OfficeOpenXml;

// Writes a diagnostic log of messages of every severity to an xlsx file through the xlsx log writer,
// with a severity filter for warnings and worse, then reads the workbook back and prints its rows:
// rows of the other severities are in the file but hidden, and the table's filter names the
// severities that stay visible. The file goes to the folder given as argument, else to a temp folder.
internal static class Program
{
    private static void Main(string[] args)
    {
        string folder = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "XlsxLogExample");
        Directory.CreateDirectory(folder);
        string file = Path.Combine(folder, "ImportLog.xlsx");
        File.Delete(file);

        Severity[] filter = { Severity.Warning, Severity.Error, Severity.Fatal };
        using (var log = new DiagnosticLog("import", () => new XlsxLogWriter(file, "Import log") { SeverityFilter = filter }))
        {
            log.Add(new LogCode("Import started", Severity.Info), "Reading \"plant.csv\"");
            log.Add(new LogCode("Row parsed", Severity.Debug), "Row 12 has 5 columns", new LogReference("row:12"));
            log.Add(new LogCode("Flow without unit", Severity.Warning), "Flow \"water\" has no unit", new ILogReference[] { new LogReference("process:P1"), new LogReference("arrow:A7") });
            log.Add(new LogCode("Process skipped", Severity.Detailed), "Process P3 is empty", new LogReference("process:P3"));
            log.Add(new LogCode("Calculation failed", Severity.Error), "Division by zero", new LogReference("process:P2"));
            log.Add(new LogCode("Import aborted", Severity.Fatal), "The model could not be saved");
        }

        Console.WriteLine("Wrote " + file + " with severity filter: " + string.Join(", ", filter.Select(s => s.Name)));
        using (var package = new ExcelPackage(new FileInfo(file)))
        {
            ExcelWorksheet sheet = package.Workbook.Worksheets["Import log"];
            var table = sheet.Tables["table"];
            XmlNodeList filterValues = table.TableXml.GetElementsByTagName("filter");
            Console.WriteLine("Table " + table.Address.Address + ", filter values: " + string.Join(", ", filterValues.Cast<XmlElement>().Select(x => x.GetAttribute("val"))));
            for (int row = 1; row <= sheet.Dimension.End.Row; row++)
            {
                string cells = string.Join(" | ", Enumerable.Range(1, 4).Select(c => sheet.Cells[row, c].Value));
                Console.WriteLine((sheet.Row(row).Hidden ? "  hidden  " : "  shown   ") + cells);
            }
        }
    }
}
