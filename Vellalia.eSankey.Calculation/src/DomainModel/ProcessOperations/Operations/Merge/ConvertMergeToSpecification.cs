/*
 * Builds a merge specification that passes one total through unchanged. With ToOutput, all inputs
 * are gathered into the link variable In00, and the single outgoing arrow gets an output whose
 * expression is just In00. With ToInput the roles swap: all outputs feed Out00, and the single
 * incoming arrow is set to Out00.
 */
using System.Linq;
using Vellalia.eSankey.Calculation.DomainModel.Entries;
using Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications;
using Vellalia.Core;

namespace Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Merge
{
    [IoC]
    internal class ConvertMergeToSpecification : ConvertProcessOperationToSpecification
    {
        private const string InputId = "In00";
        private const string OutputId = "Out00";

        public ConvertMergeToSpecification(IProcessOperationsService processOperationsService,
            IProcessSpecificationRepository processSpecificationRepository,
            ISpecifyProcessDomainService specifyProcessDomainService) :
            base(processOperationsService, processSpecificationRepository, specifyProcessDomainService)
        {
        }

        public override ProcessSpecification Convert(ProcessOperationConfiguration configuration)
        {
            var mergeConfiguration = (MergeConfiguration)configuration;

            var specification = GetEmptyUserDefinedProcessSpecification(configuration);

            // Any direction other than ToOutput or ToInput adds no variables and returns the reset
            // user-defined specification.
            if (mergeConfiguration.Direction == SpecificationDirection.ToOutput)
            {
                AddAllInputs(specification, InputId, specification.Interface.AllArrows);

                // First throws InvalidOperationException when the process has no outgoing arrow.
                // MergeValidator requires exactly one outgoing arrow here, so this code expects a
                // process that has already been validated.
                var arrowId = ProcessOperationsService.GetOutgoingArrowIds(
                    new ProcessInfo(configuration.ModelId, configuration.ProcessId)).First();
                AddAllInputsOutput(specification, OutputId, arrowId, InputId);
            }
            else if (mergeConfiguration.Direction == SpecificationDirection.ToInput)
            {
                AddAllOutputs(specification, OutputId, specification.Interface.AllArrows);

                var arrowId = ProcessOperationsService.GetIncomingArrowIds(
                    new ProcessInfo(configuration.ModelId, configuration.ProcessId)).First();

                AddAllOutputsInput(specification, InputId, arrowId, OutputId);
            }

            return specification;
        }
    }
}
