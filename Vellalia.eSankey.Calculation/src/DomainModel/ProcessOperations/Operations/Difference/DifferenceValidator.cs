/*
 * Checks whether a process can take a Difference operation in the given direction. It uses the
 * operations service to count the process's arrows and to look for name/key clashes among
 * neighbouring processes.
 */
using System.Linq;
using Vellalia.Core;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations;
using Vellalia.eSankey.Calculation.Properties;

namespace Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Difference
{
    [IoC]
    internal class DifferenceValidator : ProcessOperationValidator
    {
        private readonly IProcessOperationsService m_ProcessOperationsService;

        public DifferenceValidator(IProcessOperationsService processOperationsService)
        {
            m_ProcessOperationsService = processOperationsService;
        }

        public override ValidationResult Validate(ProcessInfo processInfo, SpecificationDirection direction)
        {
            if (direction == SpecificationDirection.ToOutput)
            {
                // ToOutput needs at least one incoming arrow and at least two outgoing arrows. For
                // example, one in and one out gives an error, and one in and two out passes.
                if (!m_ProcessOperationsService.GetIncomingArrowIds(processInfo).Any() || m_ProcessOperationsService.GetOutgoingArrowIds(processInfo).Count() <= 1)
                {
                    return ValidationResult.CreateErrorResult(string.Format(Resources.ProcessOperationDifferenceToOutputPrerequisitesMessageFormat, Resources.ProcessOperationDifferenceName));
                }

                // The warning is reached only when the arrow counts pass, so an error always takes
                // precedence over a warning.
                if (m_ProcessOperationsService.HasOutgoingProcessesWithNonUniqueNameKeyCombinations(processInfo))
                {
                    return ValidationResult.CreateWarningResult(Resources.NonUniqueOutgoingProcessKeyWarningText);
                }
            }

            if (direction == SpecificationDirection.ToInput)
            {
                // ToInput mirrors the check and needs at least one outgoing arrow and at least two
                // incoming arrows.
                if (!m_ProcessOperationsService.GetOutgoingArrowIds(processInfo).Any() || m_ProcessOperationsService.GetIncomingArrowIds(processInfo).Count() <= 1)
                {
                    return ValidationResult.CreateErrorResult(string.Format(Resources.ProcessOperationDifferenceToInputPrerequisitesMessageFormat, Resources.ProcessOperationDifferenceName));
                }

                if (m_ProcessOperationsService.HasIncomingProcessesWithNonUniqueNameKeyCombinations(processInfo))
                {
                    return ValidationResult.CreateWarningResult(Resources.NonUniqueIncomingProcessKeyWarningText);
                }
            }

            // Any other direction value, or a process that passes all checks, gets a success
            // result.
            return ValidationResult.CreateSuccessResult();
        }
    }
}
