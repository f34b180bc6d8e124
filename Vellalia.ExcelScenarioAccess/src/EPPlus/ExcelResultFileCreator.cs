/*
 * Creates a new result workbook for one scenario. It makes sure the folder exists, refuses to
 * overwrite an existing file, then adds the LCIA RawData sheet with a header row built from
 * LciaRawDataColumns. The package is returned open and unsaved, and the caller writes rows into
 * it, saves it and disposes it.
 */
using System.IO;
using OfficeOpenXml;

namespace Vellalia.ExcelScenarioAccess.EPPlus
{
    public class ExcelResultFileCreator
    {
        public ResultsStatus TryCreate(string resultFilePath, out ExcelPackage excel)
        {
            var fileInfo = new FileInfo(resultFilePath);

            #region Make sure directory exists
            var folder = fileInfo.DirectoryName;
            // DirectoryName is null for a root path, so there is no folder to create.
            if (folder == null)
            {
                excel = null;
                return ResultsStatus.FailedToCreateResultFile;
            }

            if (!Directory.Exists(folder))
                Directory.CreateDirectory(folder);
            #endregion

            #region Fail if file already exists
            // Refresh re-reads the file state, since FileInfo caches it from its first query.
            fileInfo.Refresh();
            if (fileInfo.Exists)
            {
                excel = null;
                return ResultsStatus.FailedToCreateResultFile;
            }
            #endregion

            #region Create basic excel structure
            try { excel = new ExcelPackage(fileInfo); }
            catch
            {
                excel = null;
                return ResultsStatus.FailedToCreateResultFile;
            }

            var worksheet = excel.Workbook.Worksheets.Add(ScenarioCalcResultsWorksheetNames.LciaRawData);

            var scenarioCalcResultsColumns = ScenarioCalcResultsColumns.LciaRawDataColumns;
            foreach (var mapping in scenarioCalcResultsColumns.Mapping)
            {
                // The column letter plus "1" gives the header cell, e.g. "A" becomes "A1", which
                // holds "Project".
                var excelRange = worksheet.Cells[mapping.Value + 1];
                excelRange.Value = mapping.Key;
            }
            #endregion

            return ResultsStatus.Success;
        }
    }
}
