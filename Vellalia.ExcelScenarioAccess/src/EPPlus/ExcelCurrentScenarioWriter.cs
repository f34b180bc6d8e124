/*
 * Writes a scenario name into the cell behind the workbook's "CurrentScenario" defined name,
 * changing only the in-memory package. Saving and reopening the file is left to
 * ExcelScenarioAccess.TrySetCurrentScenario.
 */
using System;
using System.Linq;
using OfficeOpenXml;

namespace Vellalia.ExcelScenarioAccess.EPPlus
{
    internal class ExcelCurrentScenarioWriter
    {
        private readonly ExcelPackage m_Excel;

        public ExcelCurrentScenarioWriter(ExcelPackage excel)
        {
            m_Excel = excel ?? throw new ArgumentNullException(nameof(excel));
        }

        public CurrentScenarioStatus TrySetCurrentScenario(string scenarioName)
        {
            if (string.IsNullOrEmpty(scenarioName))
                return CurrentScenarioStatus.InvalidScenarioName;

            var currentScenarioNamedRange = m_Excel.Workbook.Names.FirstOrDefault(a => a.Name == NamedRangeNames.ScenarioSelected);
            // A defined name that exists but is not bound to a worksheet is treated the same as no
            // name at all.
            if (currentScenarioNamedRange?.Worksheet == null)
                return CurrentScenarioStatus.NoCurrentScenarioCell;

            currentScenarioNamedRange.Value = scenarioName;
            return CurrentScenarioStatus.Success;
        }
    }
}
