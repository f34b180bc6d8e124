using System;
using OfficeOpenXml;

namespace Vellalia.ExcelScenarioAccess.EPPlus
{
    public class ExcelResultCleaner
    {
        /// <summary>
        /// Only the LCIA RawData sheet is cleared; the header row stays.
        /// </summary>
        public ResultsStatus TryClearResults(ExcelPackage excel)
        {
            if (excel == null)
                throw new ArgumentNullException(nameof(excel));

            // Remove all rows except header
            if (!TryClearWorksheet(excel, ScenarioCalcResultsWorksheetNames.LciaRawData))
                return ResultsStatus.MissingResultWorksheet;

            return ResultsStatus.Success;
        }

        private bool TryClearWorksheet(ExcelPackage excel, string excelWorksheetName)
        {
            if (!ExcelWorksheetResolver.TryGetWorksheet(excel, excelWorksheetName, out var excelWorksheet))
                return false;
            
            // We need to delete all cells from line 2 on, because excel has a maximum # of rows available, which is reached
            // after 100 calculations if we delete and create* rows every time
            //
            // (*creating is done implicitly by adding new result lines to this sheet)
            //
            // Hence, deleting a whole row n * {calculation count since opening excel client} times, will spam this sheet with whitespace.
            // Finally *there will be no rows left for adding new results*
            //
            // Upon exceeding the upper limit of rows, the client crashes with the message:
            // Unable to set the 'Formula' property of an ExcelRangeBase object. InnerException: Method not found: Void MS.Internal.RowColumn.Value.set(Int32).
            for (var i = excelWorksheet.Dimension.Rows - 1; i > 0; --i)
                excelWorksheet.DeleteRow(2);

            return true;
        }
    }
}
