/*
 * Wraps the used range of the LCIA RawData sheet, header row included, in a styled table named
 * "table1" with filter buttons. Call it after all rows are written, since the range is fixed when
 * the table is added.
 */
using OfficeOpenXml;
using OfficeOpenXml.Table;

namespace Vellalia.ExcelScenarioAccess.EPPlus
{
    public class ExcelResultTableFormatter
    {
        public ResultsStatus CreateTable(ExcelPackage excel)
        {
            if (!ExcelWorksheetResolver.TryGetWorksheet(excel, ScenarioCalcResultsWorksheetNames.LciaRawData, out var excelWorksheet))
                return ResultsStatus.MissingResultWorksheet;

            var excelTable = excelWorksheet.Tables.Add(excelWorksheet.Dimension, "table1"); // needed even if not displayed
            excelTable.TableStyle = TableStyles.Medium7;
            excelTable.ShowFilter = true;
            return ResultsStatus.Success;
        }
    }
}
