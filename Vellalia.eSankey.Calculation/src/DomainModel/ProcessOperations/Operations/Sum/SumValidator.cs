/*
 * Checks a process's arrows before a sum, using the same arrow counts as the merge check.
 */
using System.Linq;
using Vellalia.eSankey.Calculation.Properties;
using Vellalia.Core;

namespace Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Sum
{
    [IoC]
    internal class SumValidator : ProcessOperationValidator
    {
        private readonly IProcessOperationsService m_ProcessOperationsService;

        public SumValidator(IProcessOperationsService processOperationsService)
        {
            m_ProcessOperationsService = processOperationsService;
        }

        public override ValidationResult Validate(ProcessInfo processInfo, SpecificationDirection direction)
        {
            if (direction == SpecificationDirection.ToOutput)
            {
                // ToOutput needs at least one incoming arrow and exactly one outgoing arrow,
                // because ConvertSumToSpecification binds the entry to the first outgoing arrow.
                if (!m_ProcessOperationsService.GetIncomingArrowIds(processInfo).Any()
                    || m_ProcessOperationsService.GetOutgoingArrowIds(processInfo).Count() != 1)
                {
                    return ValidationResult.CreateErrorResult(
                        string.Format(Resources.ProcessOperationSumToOutputPrerequisitesMessageFormat,
                            Resources.ProcessOperationSumName));
                }
            }
            else if (direction == SpecificationDirection.ToInput)
            {
                // ToInput mirrors this: exactly one incoming arrow and at least one outgoing
                // arrow.
                if (!m_ProcessOperationsService.GetOutgoingArrowIds(processInfo).Any()
                    || m_ProcessOperationsService.GetIncomingArrowIds(processInfo).Count() != 1)
                {
                    return ValidationResult.CreateErrorResult(string.Format(Resources.ProcessOperationSumToInputPrerequisitesMessageFormat,
                        Resources.ProcessOperationSumName));
                }
            }

            // Directions other than ToOutput and ToInput are not checked and pass.
            return ValidationResult.CreateSuccessResult();
        }
    }
}
