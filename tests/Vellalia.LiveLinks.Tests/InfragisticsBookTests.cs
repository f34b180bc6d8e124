/*
 * Builds a blank workbook in memory with EPPlus, loads it through Infragistics' Workbook.Load and
 * wraps it in an InfragisticsBook to check how named references set in memory resolve to a sheet
 * and a cell. Each test defines names with SetNamedReference and reads them back with
 * TryResolveNamedReference, passing null as the second argument for a workbook-level name and a
 * sheet name for a name that belongs to that sheet. The last test also writes the book with SaveAs
 * and loads the copy again.
 */
using System.IO;
using Infragistics.Documents.Excel;
using OfficeOpenXml;
using Vellalia.Core.Logging;
using Vellalia.LiveLinks.Windows.Xls.Internal.InfragisticsAdapter;
using Xunit;

namespace Vellalia.LiveLinks.Tests
{
    /// <summary>
    /// The file-based book's named references.
    /// </summary>
    public class InfragisticsBookTests
    {
        [Fact]
        public void AWorkbookNameResolvesToItsOwnTargetWhenAnotherSheetHasTheSameName()
        {
            byte[] data;
            // The package only supplies valid xlsx bytes. It is disposed before the book reads
            // them, so the book works on its own loaded copy.
            using (var package = new ExcelPackage())
            {
                package.Workbook.Worksheets.Add("Sheet1");
                package.Workbook.Worksheets.Add("Sheet2");
                data = package.GetAsByteArray();
            }
            var book = new InfragisticsBook(new NullLog(), "Book.xlsx", Workbook.Load(new MemoryStream(data), false), null);
            book.SetNamedReference("N", null, "Sheet1", "A1");
            // The name "N" now exists twice, once for the whole workbook and once for Sheet2. A
            // lookup with null scope has to return Sheet1!A1 and not Sheet2!B2.
            book.SetNamedReference("N", "Sheet2", "Sheet2", "B2");

            Assert.True(book.TryResolveNamedReference("N", null, out string sheet, out string cell));
            Assert.Equal("Sheet1", sheet);
            Assert.Equal("A1", cell);
        }

        [Fact]
        public void NamesCanReferToSheetsWhoseNamesNeedQuotes()
        {
            byte[] data;
            using (var package = new ExcelPackage())
            {
                package.Workbook.Worksheets.Add("My Data");
                package.Workbook.Worksheets.Add("Bob's");
                data = package.GetAsByteArray();
            }
            var book = new InfragisticsBook(new NullLog(), "Book.xlsx", Workbook.Load(new MemoryStream(data), false), null);
            book.SetNamedReference("N", null, "My Data", "B2");
            // In a formula these sheets must be written quoted, as 'My Data'!B2 and 'Bob''s'!C3.
            // The assertions check that the resolved sheet names come back without the quotes.
            book.SetNamedReference("M", "My Data", "Bob's", "C3");

            Assert.True(book.TryResolveNamedReference("N", null, out string sheet, out string cell));
            Assert.Equal("My Data", sheet);
            Assert.Equal("B2", cell);
            Assert.True(book.TryResolveNamedReference("M", "My Data", out sheet, out cell));
            Assert.Equal("Bob's", sheet);
            Assert.Equal("C3", cell);
        }

        [Fact]
        public void SaveAsWritesTheNamesSetInMemory()
        {
            // A random folder keeps this test's files apart from those of any other run. The
            // finally block removes the folder even when an assertion fails.
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            string source = Path.Combine(folder, "Book.xlsx");
            string target = Path.Combine(folder, "Copy.xlsx");
            try
            {
                using (var package = new ExcelPackage())
                {
                    package.Workbook.Worksheets.Add("Sheet1");
                    package.SaveAs(new FileInfo(source));
                }
                var book = new InfragisticsBook(new NullLog(), source, Workbook.Load(new MemoryStream(File.ReadAllBytes(source)), false), (oldName, b) => { });
                book.SetNamedReference("N", null, "Sheet1", "B2");
                book.SaveAs(target);

                // After SaveAs the book reports the target as its file name, not the source.
                Assert.Equal(target, book.GetFullFilenameUNC());
                // A second book read from the saved file shows that the name was written to disk
                // and not only kept in memory.
                var saved = new InfragisticsBook(new NullLog(), target, Workbook.Load(new MemoryStream(File.ReadAllBytes(target)), false), null);
                Assert.True(saved.TryResolveNamedReference("N", null, out string sheet, out string cell));
                Assert.Equal("Sheet1", sheet);
                Assert.Equal("B2", cell);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
