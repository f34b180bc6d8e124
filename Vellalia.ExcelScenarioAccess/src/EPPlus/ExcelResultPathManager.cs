/*
 * Fixes one results folder per instance, next to the source workbook and named after the project
 * and the local creation time. It places one .xlsx per scenario inside that folder.
 */
using System;
using System.IO;

namespace Vellalia.ExcelScenarioAccess.EPPlus
{
    public class ExcelResultPathManager
    {
        public ExcelResultPathManager(FileInfo excelFileInfo, string projectName)
        {
            if (excelFileInfo == null)
                throw new ArgumentNullException(nameof(excelFileInfo));
            if (excelFileInfo.DirectoryName == null)
                throw new ArgumentNullException(nameof(excelFileInfo.DirectoryName));

            // The name has one-second resolution, so two instances made within the same second
            // share a folder.
            var timestamp = DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss");
            ScenarioResultsPath = Path.Combine(excelFileInfo.DirectoryName, projectName + "_" + timestamp);
        }

        // Constant during lifetime
        public string ScenarioResultsPath { get; }

        public string GetResultFilePath(string scenarioName)
        {
            return Path.Combine(ScenarioResultsPath, scenarioName + Constants.XlsxExtension);
        }
    }
}
