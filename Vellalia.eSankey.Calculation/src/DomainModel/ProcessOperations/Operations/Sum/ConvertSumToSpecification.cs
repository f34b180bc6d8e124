/*
 * Builds a sum specification in the same way as a merge, except that the single arrow on the
 * target side is bound to the configured EntryId instead of a generic all-flows entry. In
 * ToOutput, the output Out00 on the one outgoing arrow equals In00, the link over all inputs. In
 * ToInput, the input In00 on the one incoming arrow equals Out00, the link over all outputs.
 */
using System.Linq;
using Vellalia.eSankey.Calculation.DomainModel.Entries;
using Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications;
using Vellalia.Core;

namespace Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Sum
{
    [IoC]
    internal class ConvertSumToSpecification : ConvertProcessOperationToSpecification
    {
        private const string InputId = "In00";
        private const string OutputId = "Out00";

        public ConvertSumToSpecification(IProcessOperationsService processOperationsService,
            IProcessSpecificationRepository processSpecificationRepository,
            ISpecifyProcessDomainService specifyProcessDomainService) :
            base(processOperationsService, processSpecificationRepository, specifyProcessDomainService)
        {
        }

        public override ProcessSpecification Convert(ProcessOperationConfiguration configuration)
        {
            var sumConfiguration = (SumConfiguration)configuration;

            var specification = GetEmptyUserDefinedProcessSpecification(configuration);

            if (sumConfiguration.Direction == SpecificationDirection.ToOutput)
            {
                AddAllInputs(specification, InputId, specification.Interface.AllArrows);
                var arrowId = ProcessOperationsService.GetOutgoingArrowIds(
                    new ProcessInfo(configuration.ModelId, configuration.ProcessId)).First();
                // The expression is just the id In00, so the arrow receives the gathered total
                // without scaling.
                AddOutput(specification, OutputId, sumConfiguration.EntryId, arrowId, InputId);
            }
            else if (sumConfiguration.Direction == SpecificationDirection.ToInput)
            {
                // First throws InvalidOperationException when the process has no incoming arrow.
                // SumValidator requires exactly one incoming arrow in this direction.
                var arrowId = ProcessOperationsService.GetIncomingArrowIds(
                    new ProcessInfo(configuration.ModelId, configuration.ProcessId)).First();
                AddInput(specification, InputId, sumConfiguration.EntryId, arrowId, OutputId);
                AddAllOutputs(specification, OutputId, specification.Interface.AllArrows);
            }
            return specification;
        }
    }
}
