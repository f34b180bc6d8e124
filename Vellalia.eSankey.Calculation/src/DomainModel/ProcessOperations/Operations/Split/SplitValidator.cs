/*
 * Checks a process before a split and returns a single result. It returns an error when required
 * arrows are missing. Otherwise it returns a warning when neighbouring processes on the target
 * side have non-unique name and key combinations. Otherwise it returns success.
 */
using System.Linq;
using Vellalia.eSankey.Calculation.Properties;
using Vellalia.Core;

namespace Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Split
{
    [IoC]
    internal class SplitValidator : ProcessOperationValidator
    {
        private readonly IProcessOperationsService m_ProcessOperationsService;

        public SplitValidator(IProcessOperationsService processOperationsService)
        {
            m_ProcessOperationsService = processOperationsService;
        }

        public override ValidationResult Validate(ProcessInfo processInfo, SpecificationDirection direction)
        {
            if (direction == SpecificationDirection.ToOutput)
            {
                // Unlike merge and sum, a split accepts any number of arrows on each side, but
                // both sides need at least one. The error is returned before the warning check
                // runs.
                if (!m_ProcessOperationsService.GetIncomingArrowIds(processInfo).Any()
                    || !m_ProcessOperationsService.GetOutgoingArrowIds(processInfo).Any())
                {
                    return ValidationResult.CreateErrorResult(string.Format(
                        Resources.ProcessOperationSplitToOutputPrerequisitesMessageFormat,
                        Resources.ProcessOperationSplitName));
                }

                // This is a warning rather than an error, so the split can still be applied. In
                // ToOutput the ratios name outgoing neighbours, and only those neighbours are
                // checked.
                if (m_ProcessOperationsService.HasOutgoingProcessesWithNonUniqueNameKeyCombinations(processInfo))
                {
                    return ValidationResult.CreateWarningResult(Resources.NonUniqueOutgoingProcessKeyWarningText);
                }
            }
            else if (direction == SpecificationDirection.ToInput)
            {
                if (!m_ProcessOperationsService.GetOutgoingArrowIds(processInfo).Any()
                    || !m_ProcessOperationsService.GetIncomingArrowIds(processInfo).Any())
                {
                    return ValidationResult.CreateErrorResult(string.Format(
                        Resources.ProcessOperationSplitToInputPrerequisitesMessageFormat,
                        Resources.ProcessOperationSplitName));
                }

                // Mirror of the check above: in ToInput only the incoming neighbours are checked.
                if (m_ProcessOperationsService.HasIncomingProcessesWithNonUniqueNameKeyCombinations(processInfo))
                {
                    return ValidationResult.CreateWarningResult(Resources.NonUniqueIncomingProcessKeyWarningText);
                }
            }

            // Directions other than ToOutput and ToInput are not checked and pass.
            return ValidationResult.CreateSuccessResult();
        }
    }
}
