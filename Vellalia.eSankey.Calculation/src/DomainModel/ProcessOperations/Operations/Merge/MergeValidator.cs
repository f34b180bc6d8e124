/*
 * Checks that a process's arrows fit a merge before conversion: many-to-one for ToOutput and
 * one-to-many for ToInput.
 */
using System.Linq;
using Vellalia.eSankey.Calculation.Properties;
using Vellalia.Core;

namespace Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Merge
{
    [IoC]
    internal class MergeValidator : ProcessOperationValidator
    {
        private readonly IProcessOperationsService m_ProcessOperationsService;

        public MergeValidator(IProcessOperationsService processOperationsService)
        {
            m_ProcessOperationsService = processOperationsService;
        }

        public override ValidationResult Validate(ProcessInfo processInfo, SpecificationDirection direction)
        {
            if (direction == SpecificationDirection.ToOutput)
            {
                // ToOutput needs at least one incoming arrow and exactly one outgoing arrow, which
                // is the arrow ConvertMergeToSpecification takes with First. Two outgoing arrows
                // produce the same error as zero.
                if (!m_ProcessOperationsService.GetIncomingArrowIds(processInfo).Any()
                    || m_ProcessOperationsService.GetOutgoingArrowIds(processInfo).Count() != 1)
                {
                    return ValidationResult.CreateErrorResult(
                        string.Format(Resources.ProcessOperationMergeToOutputPrerequisitesMessageFormat,
                            Resources.ProcessOperationMergeName));
                }
            }
            else if (direction == SpecificationDirection.ToInput)
            {
                // Mirror of the check above with the arrow directions swapped.
                if (!m_ProcessOperationsService.GetOutgoingArrowIds(processInfo).Any()
                    || m_ProcessOperationsService.GetIncomingArrowIds(processInfo).Count() != 1)
                {
                    return ValidationResult.CreateErrorResult(
                        string.Format(Resources.ProcessOperationMergeToInputPrerequisitesMessageFormat,
                            Resources.ProcessOperationMergeName));
                }
            }

            // Directions other than ToOutput and ToInput are not checked and pass.
            return ValidationResult.CreateSuccessResult();
        }
    }
}
