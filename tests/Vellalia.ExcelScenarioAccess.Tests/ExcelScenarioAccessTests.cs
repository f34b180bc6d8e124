/*
 * Checks the Excel scenario access in its two modes against a model workbook built for each test
 * in a fresh temporary folder. In single-file mode the access reads the scenario names, stores the
 * chosen scenario and writes results into the model itself. In multiple-result-files mode it
 * writes each scenario's results to a file of its own. The single-file test calls TryCreate, the
 * range and scenario calls, TryInitialize, TryWriteResults and TrySaveAndClose in that order, and
 * checks a status value at each step.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using OfficeOpenXml;
using Vellalia.ExcelScenarioAccess;
using Xunit;

namespace Vellalia.ExcelScenarioAccess.Tests
{
    public class ExcelScenarioAccessTests : IDisposable
    {
        /// <summary>
        /// Unique per test instance, so each test works on its own files; Dispose deletes the
        /// folder with everything in it.
        /// </summary>
        private readonly string m_Folder;
        private readonly string m_ModelPath;

        public ExcelScenarioAccessTests()
        {
            m_Folder = Path.Combine(Path.GetTempPath(), "ExcelScenarioAccessTests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(m_Folder);
            m_ModelPath = Path.Combine(m_Folder, "Model.xlsx");

            // A model workbook: the scenario names in B2:D2, two named cells holding the range
            // addresses, the named cell for the current scenario and a result sheet with its
            // header and one stale result row.
            using (var excel = new ExcelPackage(new FileInfo(m_ModelPath)))
            {
                var model = excel.Workbook.Worksheets.Add("Model");
                model.Cells["B2"].Value = "Base";
                model.Cells["C2"].Value = "Green";
                model.Cells["D2"].Value = "Worst";
                // Start and end names lead to B2 and D2, so the range read back is Base, Green and
                // Worst. A6 is the cell that receives the current scenario.
                model.Cells["A4"].Value = "B2";
                model.Cells["A5"].Value = "D2";
                model.Cells["A6"].Value = "Base";
                excel.Workbook.Names.Add(NamedRangeNames.ScenarioRangeStart, model.Cells["A4"]);
                excel.Workbook.Names.Add(NamedRangeNames.ScenarioRangeEnd, model.Cells["A5"]);
                excel.Workbook.Names.Add(NamedRangeNames.ScenarioSelected, model.Cells["A6"]);

                var results = excel.Workbook.Worksheets.Add(ScenarioCalcResultsWorksheetNames.LciaRawData);
                // Each mapping value is a column letter, so appending 1 addresses the header row.
                // The project header lands in A1, as the multiple-files test checks.
                foreach (var mapping in ScenarioCalcResultsColumns.LciaRawDataColumns.Mapping)
                    results.Cells[mapping.Value + 1].Value = mapping.Key;
                // A leftover row that writing results must replace: afterwards the single-file
                // test sees two rows, with the new project in A2.
                results.Cells["A2"].Value = "stale";
                excel.Save();
            }
        }

        public void Dispose()
        {
            Directory.Delete(m_Folder, true);
        }

        private static ScenarioCalcResult CreateResult(string scenarioName)
        {
            var scenarioCalcResult = new ScenarioCalcResult(scenarioName);
            // One result line holding project 'P', quantity 2.5 and the scenario name; the tests
            // find them in columns A, N and P of row 2.
            scenarioCalcResult.InsertLine(new ScenarioCalcResultLine(new Dictionary<string, object>
            {
                { ScenarioCalcResultsColumnNames.Project, "P" },
                { ScenarioCalcResultsColumnNames.Quantity, 2.5 },
                { ScenarioCalcResultsColumnNames.Scenario, scenarioName },
            }));
            return scenarioCalcResult;
        }

        [Fact]
        public void SingleFile_ReadRange_SetScenario_WriteResults_Save()
        {
            var status = new ExcelScenarioAccessFactory().TryCreate(ExcelScenarioAccessType.SingleFile, m_ModelPath, "P", out var access);
            Assert.Equal(CreateExcelScenarioAccessStatus.Success, status);
            using (access)
            {
                Assert.Equal(ScenarioRangeStatus.Success, access.TryGetScenarioRange(out var scenarioNames));
                Assert.Equal(new[] { "Base", "Green", "Worst" }, scenarioNames);
                // Writes the name into A6, the cell behind the selected-scenario name, as checked
                // after reopening.
                Assert.Equal(CurrentScenarioStatus.Success, access.TrySetCurrentScenario("Green"));
                Assert.Equal(ResultsStatus.Success, access.TryInitialize());
                Assert.Equal(ResultsStatus.Success, access.TryWriteResults(CreateResult("Green")));
                // The checks below reopen the file from disk, so they see only what this call
                // saved.
                Assert.True(access.TrySaveAndClose());
            }

            using (var excel = new ExcelPackage(new FileInfo(m_ModelPath)))
            {
                Assert.Equal("Green", excel.Workbook.Worksheets["Model"].Cells["A6"].Text);
                var results = excel.Workbook.Worksheets[ScenarioCalcResultsWorksheetNames.LciaRawData];
                Assert.Equal(2, results.Dimension.Rows);
                Assert.Equal("P", results.Cells["A2"].Text);
                Assert.Equal(2.5, results.Cells["N2"].GetValue<double>());
                Assert.Equal("Green", results.Cells["P2"].Text);
            }
        }

        [Fact]
        public void MultipleResultFiles_WritesOneResultFilePerScenario()
        {
            new ExcelScenarioAccessFactory().TryCreate(ExcelScenarioAccessType.MultipleResultFiles, m_ModelPath, "P", out var access);
            using (access)
            {
                Assert.Equal(ResultsStatus.Success, access.TryWriteResults(CreateResult("Green")));
                // The same scenario again would overwrite its file, which is refused.
                Assert.Equal(ResultsStatus.FailedToCreateResultFile, access.TryWriteResults(CreateResult("Green")));
            }

            // The result goes into a subfolder whose name starts with the project passed to
            // TryCreate followed by an underscore, and the file is named after the scenario.
            var resultFile = Directory.GetFiles(m_Folder, "Green.xlsx", SearchOption.AllDirectories).Single();
            Assert.StartsWith("P_", new FileInfo(resultFile).Directory.Name);
            using (var excel = new ExcelPackage(new FileInfo(resultFile)))
            {
                var results = excel.Workbook.Worksheets[ScenarioCalcResultsWorksheetNames.LciaRawData];
                Assert.Equal(ScenarioCalcResultsColumnNames.Project, results.Cells["A1"].Text);
                Assert.Equal("Green", results.Cells["P2"].Text);
                // The written rows form an Excel table named table1.
                Assert.Equal("table1", results.Tables.Single().Name);
            }
        }

        [Fact]
        public void TryCreate_RefusesXlsAndMissingFile()
        {
            var factory = new ExcelScenarioAccessFactory();
            // The upper-case .XLS path does not exist, yet the expected status is XlsNotSupported
            // and not an open failure. So the extension is judged before any file is opened, and
            // regardless of case.
            Assert.Equal(CreateExcelScenarioAccessStatus.XlsNotSupported,
                factory.TryCreate(ExcelScenarioAccessType.SingleFile, Path.Combine(m_Folder, "Model.XLS"), "P", out var access));
            Assert.Equal(CreateExcelScenarioAccessStatus.FailedToOpenExcelFile,
                factory.TryCreate(ExcelScenarioAccessType.SingleFile, Path.Combine(m_Folder, "Missing.xlsx"), "P", out access));
            // A failed create leaves the out parameter null.
            Assert.Null(access);
        }
    }
}
