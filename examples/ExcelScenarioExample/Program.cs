using System;
using System.Collections.Generic;
using System.IO;
using OfficeOpenXml;
using Vellalia.ExcelScenarioAccess;
using Vellalia.ExcelScenarioAccess.EPPlus;

namespace ExcelScenarioExample
{
    /// <summary>
    /// Writes a model workbook (in the folder given as first argument, else a temp folder) with three
    /// scenarios and their CO2 factors, reads the scenario range through the access a host gets from the
    /// factory, sets the second scenario as current, writes a result line per process (amount times the
    /// scenario's factor) and prints the current scenario and the results read back from the saved workbook.
    /// </summary>
    internal static class Program
    {
        private static readonly string[] Scenarios = { "Base", "Green", "Worst" };
        private static readonly double[] Factors = { 2.0, 1.2, 3.5 };
        private static readonly Dictionary<string, double> Amounts = new Dictionary<string, double> { { "Mixer", 100 }, { "Boiler", 40 } };

        private static void Main(string[] args)
        {
            string folder = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "ExcelScenarioExample");
            Directory.CreateDirectory(folder);
            string model = Path.Combine(folder, "Model.xlsx");
            WriteModel(model);

            var status = new ExcelScenarioAccessFactory().TryCreate(ExcelScenarioAccessType.SingleFile, model, "Demo", out var access);
            Console.WriteLine($"Open {model}: {status}");
            using (access)
            {
                Console.WriteLine($"Scenario range ({access.TryGetScenarioRange(out var names)}): {string.Join(", ", names)}");
                string scenario = names[1];
                Console.WriteLine($"Set current scenario {scenario}: {access.TrySetCurrentScenario(scenario)}");
                Console.WriteLine($"Clear old results: {access.TryInitialize()}");

                var result = new ScenarioCalcResult(scenario);
                double factor = Factors[Array.IndexOf(Scenarios, scenario)];
                foreach (var amount in Amounts)
                {
                    result.InsertLine(new ScenarioCalcResultLine(new Dictionary<string, object>
                    {
                        { ScenarioCalcResultsColumnNames.Project, "Demo" },
                        { ScenarioCalcResultsColumnNames.Process, amount.Key },
                        { ScenarioCalcResultsColumnNames.Material, "CO2" },
                        { ScenarioCalcResultsColumnNames.Quantity, amount.Value * factor },
                        { ScenarioCalcResultsColumnNames.Unit, "kg" },
                        { ScenarioCalcResultsColumnNames.Scenario, scenario },
                    }));
                }
                Console.WriteLine($"Write results: {access.TryWriteResults(result)}");
                Console.WriteLine($"Save and close: {access.TrySaveAndClose()}");
            }

            using (var excel = new ExcelPackage(new FileInfo(model)))
            {
                Console.WriteLine("Current scenario in the saved workbook: " + excel.Workbook.Worksheets["Model"].Cells["A7"].Text);
                ExcelWorksheet results = excel.Workbook.Worksheets[ScenarioCalcResultsWorksheetNames.LciaRawData];
                Console.WriteLine($"{results.Name} rows in the saved workbook:");
                for (int row = 2; row <= results.Dimension.Rows; row++)
                {
                    var cells = results.Cells;
                    Console.WriteLine($"  {cells["K" + row].Text}: {cells["N" + row].Text} {cells["O" + row].Text} {cells["M" + row].Text} ({cells["P" + row].Text})");
                }
            }
        }

        /// <summary>
        /// The library's result file creator gives a new workbook with the result sheet and its header; a row
        /// left from an earlier run goes below. On the model sheet the scenario names lie in B2:D2 with their
        /// factors below; the named cells ScenarioRangeStart and ScenarioRangeEnd hold the range's addresses as
        /// text, and CurrentScenario holds the chosen name.
        /// </summary>
        private static void WriteModel(string filename)
        {
            File.Delete(filename);
            new ExcelResultFileCreator().TryCreate(filename, out var excel);
            using (excel)
            {
                excel.Workbook.Worksheets[ScenarioCalcResultsWorksheetNames.LciaRawData].Cells["K2"].Value = "stale";
                ExcelWorksheet sheet = excel.Workbook.Worksheets.Add("Model");
                sheet.Cells["A3"].Value = "kg CO2 per kg";
                for (int i = 0; i < Scenarios.Length; i++)
                {
                    sheet.Cells[2, i + 2].Value = Scenarios[i];
                    sheet.Cells[3, i + 2].Value = Factors[i];
                }
                sheet.Cells["A5"].Value = "B2";
                sheet.Cells["A6"].Value = "D2";
                sheet.Cells["A7"].Value = Scenarios[0];
                excel.Workbook.Names.Add(NamedRangeNames.ScenarioRangeStart, sheet.Cells["A5"]);
                excel.Workbook.Names.Add(NamedRangeNames.ScenarioRangeEnd, sheet.Cells["A6"]);
                excel.Workbook.Names.Add(NamedRangeNames.ScenarioSelected, sheet.Cells["A7"]);
                excel.Save();
            }
        }
    }
}
