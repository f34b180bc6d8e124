/*
 * Appends every line of a ScenarioCalcResult to the LCIA RawData sheet, one row per line. Each
 * value goes into the column that LciaRawDataColumns maps its key to.
 */
using System;
using OfficeOpenXml;

namespace Vellalia.ExcelScenarioAccess.EPPlus
{
    internal class ExcelResultWriter
    {
        public ResultsStatus TryAppendResults(ScenarioCalcResult scenarioCalcResult, ExcelPackage excel)
        {
            if (scenarioCalcResult == null)
                throw new ArgumentNullException(nameof(scenarioCalcResult));
            if (excel == null)
                throw new ArgumentNullException(nameof(excel));

            if (!ExcelWorksheetResolver.TryGetWorksheet(excel, ScenarioCalcResultsWorksheetNames.LciaRawData, out var excelWorksheet))
                return ResultsStatus.MissingResultWorksheet;

            // Dimension.Rows counts the used rows, so with data starting at row 1 this is the
            // first empty row, e.g. a header plus 3 rows gives row 5.
            var currentRow = excelWorksheet.Dimension.Rows + 1;

            var scenarioCalcResultsColumns = ScenarioCalcResultsColumns.LciaRawDataColumns;
            foreach (var scenarioCalcResultLine in scenarioCalcResult.Data)
            {
                foreach (var item in scenarioCalcResultLine.Data)
                {
                    // Keys that are not in the mapping are skipped silently. The address is the
                    // letter plus the row, e.g. "N" and 5 give "N5".
                    if (scenarioCalcResultsColumns.Mapping.TryGetValue(item.Key, out var excelColumnRef))
                        excelWorksheet.Cells[excelColumnRef + currentRow].Value = item.Value;
                }

                ++currentRow;
            }

            return ResultsStatus.Success;
        }
    }
}
