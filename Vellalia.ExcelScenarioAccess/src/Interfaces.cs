/*
 * Shared constants, status enums and the contracts for opening a workbook, reading scenarios from
 * it and writing results to it. Worksheet names, defined-name names and column headers here must
 * match the workbook text exactly, since the lookups use ordinal string equality.
 */
using System;

namespace Vellalia.ExcelScenarioAccess
{
    public static class Constants
    {
        /// <summary>
        /// Compared against a lowercased extension, so this value must stay lowercase.
        /// </summary>
        public const string XlsExtension = ".xls";
        public const string XlsxExtension = ".xlsx";
    }

    // Available sheets
    public static class ScenarioCalcResultsWorksheetNames
    {
        public const string MaterialRawData = "Material RawData";
        public const string LciFlowsRawData = "LCI Flows RawData";
        public const string LciStocksRawData = "LCI Stocks RawData";
        /// <summary>
        /// The only sheet the EPPlus classes here read or write. It must already exist in a
        /// SingleFile workbook before results are cleared or appended.
        /// </summary>
        public const string LciaRawData = "LCIA RawData";
        public const string MfcaRawData = "MFCA RawData";
    }

    // Defined in worksheet 
    public static class NamedRangeNames
    {
        // Defines the Scenario Range
        public const string ScenarioRangeStart = "ScenarioRangeStart";
        /// <summary>
        /// Both names must refer to cells on the same worksheet, and the texts of those cells must
        /// be addresses within one row.
        /// </summary>
        public const string ScenarioRangeEnd = "ScenarioRangeEnd"; // Last element: See TryGetScenarioRange

        // Points to the current scenario and can be changed
        public const string ScenarioSelected = "CurrentScenario";
    }

    /// <summary>
    /// Keys of ScenarioCalcResultLine data are looked up in ScenarioCalcResultsColumns, whose
    /// presets use these texts, and the result file creator writes them as header cells.
    /// </summary>
    public struct ScenarioCalcResultsColumnNames
    {
        public const string Project = "Project";
        public const string Model = "Model";
        public const string Net = "Net";
        public const string Timestamp = "Timestamp";
        public const string Product = "Product";
        public const string ProductName = "Product Name";
        public const string ProductArrow = "Product Arrow";
        public const string ProductFlowAmount = "Product Flow Amount";
        public const string LciaMethod = "LCIA Method";
        public const string Phase = "Phase";
        public const string Process = "Process";
        public const string MaterialType = "Material Type";
        public const string Material = "Material";
        public const string Quantity = "Quantity";
        public const string Unit = "Unit";
        public const string Scenario = "Scenario";

        // # Excel raw data worksheets (not relevant for LCIA RawData)
        public const string Arrow = "Arrow";
        public const string From = "From";
        public const string To = "To";
        public const string Period = "Period";

        // # Excel Streams RawData (not relevant for LCIA RawData)
        public const string BeginQuantity = "Begin Quantity";
        public const string EndQuantity = "End Quantity";
        public const string Exchange = "Exchange";
        public const string Place = "Place";

        // # MFCA
        public const string BasicQuantity = "Basic Quantity";
        public const string BasicUnit = "Basic Unit";
        public const string MaterialGroup = "Material Group";
        public const string FlowType = "Flow Type";
    }

    /// <summary>
    /// In every status enum here, Success is the first member, value 0, which is also the enum's
    /// default value.
    /// </summary>
    public enum ResultsStatus
    {
        Success,
        FailedToCreateResultFile,
        FailedToWriteToExcel,
        /// <summary>
        /// Returned when no sheet with the exact LCIA RawData name is found.
        /// </summary>
        MissingResultWorksheet
    }

    public enum CreateExcelScenarioAccessStatus
    {
        Success,
        XlsNotSupported,
        FailedToOpenExcelFile
    }

    public enum CurrentScenarioStatus
    {
        Success,
        InvalidScenarioName,
        NoCurrentScenarioCell,
        ReadWriteFailure
    }

    public enum ScenarioRangeStatus
    {
        Success,
        NoScenarioRangeParameterCells,
        NoValidScenarioRangeParameters,
        NotAllScenarioParameterAreValid
    }

    /// <summary>
    /// Chosen once at creation: SingleFile appends into the source workbook, while
    /// MultipleResultFiles writes one new workbook per scenario.
    /// </summary>
    public enum ExcelScenarioAccessType
    {
        SingleFile,
        MultipleResultFiles
    }

    public interface IExcelScenarioAccessFactory
    {
        CreateExcelScenarioAccessStatus TryCreate(ExcelScenarioAccessType type, string excelFilePath, string projectName,
            out IExcelScenarioAccess excelScenarioAccess);
    }

    /// <summary>
    /// Disposing releases the package and the lock stream; TrySaveAndClose closes the stream and
    /// saves, but does not dispose the package.
    /// </summary>
    public interface IExcelScenarioAccess : IDisposable
    {
        /// <summary>
        ///     Reads all scenarios from the ranges defined by NamedRangeNames.{ScenarioRangeStart, ScenarioRangeEnd}
        /// </summary>
        /// <param name="scenarioNames">All scenarios</param>
        /// <returns>Status of this operation</returns>
        ScenarioRangeStatus TryGetScenarioRange(out string[] scenarioNames);
        
        /// <summary>
        /// Saves the workbook to disk as a side effect and then reopens it.
        /// </summary>
        CurrentScenarioStatus TrySetCurrentScenario(string scenarioName);
        /// <summary>
        /// Call this before writing in SingleFile mode so that earlier results are removed.
        /// </summary>
        ResultsStatus TryInitialize();
        ResultsStatus TryWriteResults(ScenarioCalcResult scenarioCalcResult);
        bool TrySaveAndClose();
    }
}
