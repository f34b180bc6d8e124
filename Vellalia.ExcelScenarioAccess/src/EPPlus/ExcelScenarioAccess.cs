/*
 * Implements IExcelScenarioAccess over a workbook opened with EPPlus, in one of two modes fixed at
 * construction. Both modes keep the source package in memory and hold a FileStream on the file
 * that lets other processes only read it. In SingleFile mode, results are appended to the source's
 * LCIA RawData sheet, which TryInitialize first clears below the header. In MultipleResultFiles
 * mode, each TryWriteResults call creates, fills, saves and disposes a separate workbook in the
 * folder given by ExcelResultPathManager. TrySetCurrentScenario writes the scenario name, saves
 * the source and reopens it with a new package and stream.
 */
using System;
using System.IO;
using OfficeOpenXml;

namespace Vellalia.ExcelScenarioAccess.EPPlus
{
    internal class ExcelScenarioAccess : IExcelScenarioAccess
    {
        /// <summary>
        /// Set by whichever constructor ran; it decides how TryInitialize and TryWriteResults
        /// behave.
        /// </summary>
        private readonly ExcelScenarioAccessType m_ExcelScenarioAccessType;

        // Different instances for SingleFile and MultipleResultFiles
        private readonly ExcelResultPathManager m_ExcelResultPathManager; // Just if MultipleResultFiles

        /// <summary>
        /// Path of the source workbook, kept so the package and lock stream can be reopened after
        /// each save.
        /// </summary>
        private readonly string m_FileName;
        /// <summary>
        /// Replaced on every successful TrySetCurrentScenario, which is why helper objects are
        /// created per call around it rather than held.
        /// </summary>
        private ExcelPackage m_Excel;
        /// <summary>
        /// Opened with FileShare.Read, so other processes can read the file but cannot open it for
        /// writing while this stream is held.
        /// </summary>
        private Stream m_Stream; // Exclusive write access

        /// <summary>
        /// SingleFile mode leaves the path manager null; only the MultipleResultFiles code path
        /// reads it.
        /// </summary>
        private ExcelScenarioAccess(ExcelPackage excel, Stream stream, string fileName)
        {
            m_Excel = excel ?? throw new ArgumentNullException(nameof(excel));
            m_Stream = stream ?? throw new ArgumentNullException(nameof(stream));
            m_FileName = fileName ?? throw new ArgumentNullException(nameof(fileName));
            m_ExcelScenarioAccessType = ExcelScenarioAccessType.SingleFile;
        }

        /// <summary>
        /// MultipleResultFiles mode; all four arguments are required.
        /// </summary>
        private ExcelScenarioAccess(ExcelPackage excel, Stream stream, ExcelResultPathManager excelResultPathManager, string fileName)
        {
            m_Excel = excel ?? throw new ArgumentNullException(nameof(excel));
            m_Stream = stream ?? throw new ArgumentNullException(nameof(stream));
            m_ExcelResultPathManager = excelResultPathManager ?? throw new ArgumentNullException(nameof(excelResultPathManager));
            m_FileName = fileName ?? throw new ArgumentNullException(nameof(fileName));
            m_ExcelScenarioAccessType = ExcelScenarioAccessType.MultipleResultFiles;
        }

        /// <summary>
        ///     The excel file needs to have a read- and a write area.
        ///     Results are written to the write area, such that they can be analyzed in the read area.
        /// </summary>
        public static bool TryCreateSingleFile(string excelFilePath, out IExcelScenarioAccess excelScenarioAccess)
        {
            // A missing file returns false instead of throwing. Any exception while loading the
            // package or opening the stream, such as another writer holding the file, also yields
            // false and a null access object.
            if (!File.Exists(excelFilePath))
            {
                excelScenarioAccess = null;
                return false;
            }

            try
            {
                var fileInfo = new FileInfo(excelFilePath);
                var excelPackage = new ExcelPackage(fileInfo);
                var fileStream = new FileStream(excelFilePath, FileMode.Open, FileAccess.ReadWrite, FileShare.Read);
                excelScenarioAccess = new ExcelScenarioAccess(excelPackage, fileStream, excelFilePath);
                return true;
            }
            catch
            {
                excelScenarioAccess = null;
                return false;
            }
        }

        /// <summary>
        ///     Prepares results for writing to one result file per scenario.
        /// </summary>
        public static bool TryCreateMultipleFiles(string excelFilePath, string projectName, out IExcelScenarioAccess excelScenarioAccess)
        {
            if (!File.Exists(excelFilePath))
            {
                excelScenarioAccess = null;
                return false;
            }

            try
            {
                var fileInfo = new FileInfo(excelFilePath);
                var excelPackage = new ExcelPackage(fileInfo);
                var fileStream = new FileStream(excelFilePath, FileMode.Open, FileAccess.ReadWrite, FileShare.Read);
                // The path manager takes its creation time here, so the results folder name stays
                // fixed for the life of this access object.
                var excelResultPathManager = new ExcelResultPathManager(new FileInfo(excelFilePath), projectName);
                excelScenarioAccess = new ExcelScenarioAccess(excelPackage, fileStream, excelResultPathManager, excelFilePath);
                return true;
            }
            catch
            {
                excelScenarioAccess = null;
                return false;
            }
        }

        public ScenarioRangeStatus TryGetScenarioRange(out string[] scenarioNames)
        {
            if (m_Excel == null)
                throw new InvalidOperationException("Has not been initialized before.");

            // A new reader is made on each call, so it always reads the current package.
            var excelScenarioRangeReader = new ExcelScenarioRangeReader(m_Excel);
            return excelScenarioRangeReader.TryGetScenarioRange(out scenarioNames);
        }

        public CurrentScenarioStatus TrySetCurrentScenario(string scenarioName)
        {
            if (m_Excel == null)
                throw new InvalidOperationException("Has not been initialized before.");
            
            var excelCurrentScenarioWriter = new ExcelCurrentScenarioWriter(m_Excel);
            var status = excelCurrentScenarioWriter.TrySetCurrentScenario(scenarioName);
            if (status != CurrentScenarioStatus.Success)
                return status;

            // We open a new connection per calculation
            if (!TrySaveAndClose())
                return CurrentScenarioStatus.ReadWriteFailure;

            // Reloads the saved file into a new package and takes the write lock again; any
            // exception here maps to ReadWriteFailure.
            try
            {
                var fileInfo = new FileInfo(m_FileName);
                m_Excel = new ExcelPackage(fileInfo);
                m_Stream = new FileStream(m_FileName, FileMode.Open, FileAccess.ReadWrite, FileShare.Read);
                return CurrentScenarioStatus.Success;
            }
            catch
            {
                return CurrentScenarioStatus.ReadWriteFailure;
            }
        }

        public ResultsStatus TryInitialize()
        {
            // Separate result files start with only a header, so there is nothing to clear.
            if (m_ExcelScenarioAccessType == ExcelScenarioAccessType.MultipleResultFiles)
                return ResultsStatus.Success;

            // SingleFile mode removes rows 2 and below in LCIA RawData, in memory only until the
            // next save.
            var excelResultCleaner = new ExcelResultCleaner();
            return excelResultCleaner.TryClearResults(m_Excel);
        }

        /// <summary>
        ///     Writes scenario results. With multiple result files, they go to a not yet present excel file,
        ///     which is then saved and closed.
        /// </summary>
        public ResultsStatus TryWriteResults(ScenarioCalcResult scenarioCalcResult)
        {
            if (m_ExcelScenarioAccessType == ExcelScenarioAccessType.MultipleResultFiles)
                return TryWriteResultsMultipleFile(scenarioCalcResult);

            return TryWriteResultsSingleFile(scenarioCalcResult);
        }

        /// <summary>
        /// Appends to the in-memory source package; nothing reaches disk until
        /// TrySetCurrentScenario or TrySaveAndClose saves it.
        /// </summary>
        private ResultsStatus TryWriteResultsSingleFile(ScenarioCalcResult scenarioCalcResult)
        {
            if (m_Excel == null)
                throw new InvalidOperationException("Has not been initialized before.");

            var excelResultWriter = new ExcelResultWriter();
            return excelResultWriter.TryAppendResults(scenarioCalcResult, m_Excel);
        }

        private ResultsStatus TryWriteResultsMultipleFile(ScenarioCalcResult scenarioCalcResult)
        {
            // The scenario name becomes the file name, so writing the same scenario twice in one
            // run finds the existing file and returns FailedToCreateResultFile.
            var file = m_ExcelResultPathManager.GetResultFilePath(scenarioCalcResult.ScenarioName);
            var excelResultFileCreator = new ExcelResultFileCreator();
            var status = excelResultFileCreator.TryCreate(file, out var excel);
            if (status != ResultsStatus.Success)
                return status;

            try
            {
                // Write data
                var excelResultWriter = new ExcelResultWriter();
                // A fresh file holds only the header row, so the data rows start at row 2.
                var writeStatus = excelResultWriter.TryAppendResults(scenarioCalcResult, excel);
                if (writeStatus != ResultsStatus.Success)
                    return writeStatus;

                // Create table (makes data accessible in Power BI)
                var excelResultTableFormatter = new ExcelResultTableFormatter();
                // The table is added after the data so that it spans every written row.
                var formatStatus = excelResultTableFormatter.CreateTable(excel);
                if (formatStatus != ResultsStatus.Success)
                    return formatStatus;

                // Save
                try
                {
                    excel.Save();
                    return ResultsStatus.Success;
                }
                catch
                {
                    return ResultsStatus.FailedToWriteToExcel;
                }
            }
            finally
            {
                // The finally block disposes the new package on every path, including early status
                // returns and save failures.
                excel.Dispose();
            }
        }

        /// <summary>
        /// The lock stream is closed before Save because its FileShare.Read denies the write access
        /// that saving needs. The stream then stays closed until TrySetCurrentScenario reopens it,
        /// and any exception returns false.
        /// </summary>
        public bool TrySaveAndClose()
        {
            try
            {
                m_Stream.Close();
                m_Excel.Save();
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Disposes whichever package and stream are current at the time of the call.
        /// </summary>
        public void Dispose()
        {
            m_Excel?.Dispose();
            m_Stream?.Dispose();
        }
    }
}
