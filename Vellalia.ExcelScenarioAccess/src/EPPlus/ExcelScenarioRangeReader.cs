/*
 * Reads the list of scenario names from one worksheet row. The defined names ScenarioRangeStart
 * and ScenarioRangeEnd each point at a cell whose text is itself a cell address, and those two
 * addresses, which must lie on the same row, bound the cells whose texts become the names, left to
 * right. Every failure comes back as a status with scenarioNames null. Exceptions are the only
 * exit that is not a status, apart from an invalid-address error, which is mapped to a status.
 */
using System;
using System.Linq;
using OfficeOpenXml;

namespace Vellalia.ExcelScenarioAccess.EPPlus
{
    internal class ExcelScenarioRangeReader
    {
        private readonly ExcelPackage m_Excel;

        public ExcelScenarioRangeReader(ExcelPackage excel)
        {
            m_Excel = excel;
        }

        public ScenarioRangeStatus TryGetScenarioRange(out string[] scenarioNames)
        {
            try
            {
                // Set first so that every early return leaves the out value null.
                scenarioNames = null;

                var scenarioRangeStartNamedRange = m_Excel.Workbook.Names.FirstOrDefault(a => a.Name == NamedRangeNames.ScenarioRangeStart);
                var scenarioRangeEndNamedRange = m_Excel.Workbook.Names.FirstOrDefault(a => a.Name == NamedRangeNames.ScenarioRangeEnd);

                // If we do not have both cells pointing towards the same worksheet, we definitely can not construct a range:
                if (scenarioRangeStartNamedRange == null || scenarioRangeEndNamedRange == null ||
                    scenarioRangeStartNamedRange.Worksheet == null || scenarioRangeEndNamedRange.Worksheet == null ||
                    scenarioRangeStartNamedRange.Worksheet != scenarioRangeEndNamedRange.Worksheet)
                    return ScenarioRangeStatus.NoScenarioRangeParameterCells;

                // If a box is empty, we should not start the search since we can not possibly construct a range:
                if (string.IsNullOrEmpty(scenarioRangeStartNamedRange.Text) || string.IsNullOrEmpty(scenarioRangeEndNamedRange.Text))
                    return ScenarioRangeStatus.NoValidScenarioRangeParameters;

                var worksheet = scenarioRangeStartNamedRange.Worksheet;
                // The cell's text is used as an address on the same sheet, e.g. a cell holding
                // "B3" selects B3.
                var excelRangeStart = worksheet.Cells[scenarioRangeStartNamedRange.Text];
                var excelRangeEnd = worksheet.Cells[scenarioRangeEndNamedRange.Text];

                // We want the range start and the range end to be single cells in the same row:
                if (
                    excelRangeStart.FullAddressAbsolute.Contains("!#REF!") || excelRangeEnd.FullAddressAbsolute.Contains("!#REF!") ||
                    excelRangeStart.Rows != 1 || excelRangeStart.Columns != 1 || excelRangeEnd.Rows != 1 ||
                    excelRangeStart.Start.Row != excelRangeEnd.Start.Row
                )
                    return ScenarioRangeStatus.NoValidScenarioRangeParameters;

                // Builds the rectangle from the start cell to the end cell; with B3 and E3 it
                // covers columns 2 to 5.
                var excelRangeScenario = worksheet.Cells[excelRangeStart.Start.Row, excelRangeStart.Start.Column, excelRangeEnd.Start.Row,
                    excelRangeEnd.Start.Column];

                // Construct range according to excelRangeStart and excelRangeEnd:
                scenarioNames = new string[excelRangeScenario.End.Column - excelRangeScenario.Start.Column + 1];
                // i indexes the array while j walks the sheet columns; for B3 to E3 the array has
                // 4 slots, j runs from 2 to 5 and i from 0 to 3.
                var i = 0;
                for (var j = excelRangeScenario.Start.Column; j <= excelRangeScenario.End.Column; j++)
                {
                    scenarioNames[i] = worksheet.Cells[excelRangeScenario.Start.Row, j].Text;
                    // One blank cell in the span rejects the whole range, and no partial list is
                    // returned.
                    if (string.IsNullOrEmpty(scenarioNames[i]))
                    {
                        scenarioNames = null;
                        return ScenarioRangeStatus.NotAllScenarioParameterAreValid;
                    }

                    ++i;
                }

                return ScenarioRangeStatus.Success;
            }
            catch (Exception ex)
            {
                scenarioNames = null;
                // An exception whose message contains "Invalid Address format" is mapped to the
                // same status as a wrongly shaped range; any other exception is rethrown.
                if (ex.Message.Contains("Invalid Address format"))
                    return ScenarioRangeStatus.NoValidScenarioRangeParameters;

                throw;
            }
        }
    }
}
