/*
 * Checks whether a process can take a Transform operation in the given direction. It requires
 * arrows on both sides and warns when neighbouring processes share a name/key combination.
 */
using System.Linq;
using Vellalia.Core;
using Vellalia.eSankey.Calculation.Properties;

namespace Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Transform
{
    [IoC]
    internal class TransformValidator : ProcessOperationValidator
    {
        private readonly IProcessOperationsService m_ProcessOperationsService;

        public TransformValidator(IProcessOperationsService processOperationsService)
        {
            m_ProcessOperationsService = processOperationsService;
        }

        public override ValidationResult Validate(ProcessInfo processInfo, SpecificationDirection direction)
        {
            if (direction == SpecificationDirection.ToOutput)
            {
               // ToOutput fails if there is no incoming arrow or no outgoing arrow; one of each is
               // enough, unlike Difference, which needs two arrows on the side being split.
               if (!m_ProcessOperationsService.GetIncomingArrowIds(processInfo).Any() || !m_ProcessOperationsService.GetOutgoingArrowIds(processInfo).Any())
                {
                    return ValidationResult.CreateErrorResult(string.Format(Resources.ProcessOperationTransformToOutputPrerequisitesMessageFormat, Resources.ProcessOperationTransformName));
                }
                // This check runs only after the arrow check passes, so an error takes precedence
                // over the warning.
                if (m_ProcessOperationsService.HasOutgoingProcessesWithNonUniqueNameKeyCombinations(processInfo))
                {
                    return ValidationResult.CreateWarningResult(Resources.NonUniqueOutgoingProcessKeyWarningText);
                }
            }
            if (direction == SpecificationDirection.ToInput)
            {
                // ToInput repeats the arrow check and then warns about incoming processes instead
                // of outgoing ones.
                if (!m_ProcessOperationsService.GetOutgoingArrowIds(processInfo).Any() || !m_ProcessOperationsService.GetIncomingArrowIds(processInfo).Any())
                {
                    return ValidationResult.CreateErrorResult(string.Format(Resources.ProcessOperationTransformToInputPrerequisitesMessageFormat, Resources.ProcessOperationTransformName));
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
