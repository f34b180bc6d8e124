/*
 * Checks that a named reference set on an EPPlus workbook in memory survives SaveAs. The test
 * builds a one-sheet workbook in a random temp folder, names cell B2, saves a copy, reopens the
 * copy and resolves the name, then deletes the folder.
 */
using System.IO;
using OfficeOpenXml;
using Vellalia.Core.Logging;
using Vellalia.LiveLinks.Xls.Internal.EPPlus;
using Xunit;

namespace Vellalia.LiveLinks.Tests
{
    /// <summary>
    /// The book read through EPPlus.
    /// </summary>
    public class EPPlusBookTests
    {
        [Fact]
        public void SaveAsWritesTheNamesSetInMemory()
        {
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
                // The book gets the path and an open package for the same file, plus a callback
                // that ignores its arguments.
                using (var book = new EPPlusBook(new NullLog(), source, new ExcelPackage(new FileInfo(source)), (oldName, b) => { }))
                {
                    book.SetNamedReference("N", null, "Sheet1", "B2");
                    book.SaveAs(target);
                    // After SaveAs the book reports the copy's path as its file name.
                    Assert.Equal(target, book.GetFullFilenameUNC());
                }

                using (var saved = new EPPlusBook(new NullLog(), target, new ExcelPackage(new FileInfo(target)), null))
                {
                    // The name resolves in the reopened copy, so SaveAs wrote it to disk.
                    Assert.True(saved.TryResolveNamedReference("N", null, out string sheet, out string cell));
                    Assert.Equal("Sheet1", sheet);
                }
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
