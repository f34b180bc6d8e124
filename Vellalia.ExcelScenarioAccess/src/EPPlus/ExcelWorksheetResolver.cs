/*
 * Finds a worksheet by exact, case-sensitive name, and the first match wins. Any exception while
 * enumerating, such as from a null package, yields false instead of propagating.
 */
using OfficeOpenXml;

namespace Vellalia.ExcelScenarioAccess.EPPlus
{
    public static class ExcelWorksheetResolver
    {
        public static bool TryGetWorksheet(ExcelPackage excel, string excelWorksheetName, out ExcelWorksheet excelWorksheet)
        {
            excelWorksheet = null;
            try
            {
                foreach (var workSheet in excel.Workbook.Worksheets)
                    if (workSheet.Name == excelWorksheetName)
                    {
                        excelWorksheet = workSheet;
                        break;
                    }
            }
            catch
            {
                return false;
            }

            return excelWorksheet != null;
        }
    }
}
