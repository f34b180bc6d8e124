/*
 * Validates the path and opens an IExcelScenarioAccess in the requested mode, turning open
 * failures into a status rather than an exception.
 */
using System;
using Vellalia.Core;
using Vellalia.ExcelScenarioAccess.EPPlus;
using System.IO;

namespace Vellalia.ExcelScenarioAccess
{
    [IoC]
    public class ExcelScenarioAccessFactory : IExcelScenarioAccessFactory
    {
        public CreateExcelScenarioAccessStatus TryCreate(ExcelScenarioAccessType type, string excelFilePath, string projectName,
            out IExcelScenarioAccess excelScenarioAccess)
        {
            // An empty string also throws ArgumentNullException, not ArgumentException.
            if (string.IsNullOrEmpty(excelFilePath))
                throw new ArgumentNullException(nameof(excelFilePath));

            // The extension is compared in lowercase, so "Data.XLS" is rejected, while ".xlsx",
            // ".xlsm" and paths without an extension go on to be opened.
            if (Path.GetExtension(excelFilePath).ToLowerInvariant() == Constants.XlsExtension)
            {
                excelScenarioAccess = null;
                return CreateExcelScenarioAccessStatus.XlsNotSupported;
            }

            switch (type)
            {
                case ExcelScenarioAccessType.SingleFile:
                    if (!Vellalia.ExcelScenarioAccess.EPPlus.ExcelScenarioAccess.TryCreateSingleFile(excelFilePath, out excelScenarioAccess))
                        return CreateExcelScenarioAccessStatus.FailedToOpenExcelFile;
                    break;
                    
                case ExcelScenarioAccessType.MultipleResultFiles:
                    if (!Vellalia.ExcelScenarioAccess.EPPlus.ExcelScenarioAccess.TryCreateMultipleFiles(excelFilePath, projectName, out excelScenarioAccess))
                        return CreateExcelScenarioAccessStatus.FailedToOpenExcelFile;
                    break;
                    
                default:
                    // Only the two defined modes are accepted; an enum value cast from any other
                    // integer throws here.
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }

            return CreateExcelScenarioAccessStatus.Success;
        }
    }
}
