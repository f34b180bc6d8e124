/*
 * Builds a user-defined specification for a Difference operation, where one entry on the arrow
 * shared with the connected process is derived by subtraction from the rest of the process. For
 * ToInput the grouped inputs are named In00, the outputs Out01, and the input on the arrow from
 * the connected process gets the formula "Out01 - In00". ToOutput mirrors this with In01, Out00
 * and "In01 - Out00". The shared arrow is found by intersecting this process's arrows on one side
 * with the connected process's arrows on the other side.
 */
using System.Linq;
using Vellalia.Core;
using Vellalia.eSankey.Calculation.DomainModel.Arrows;
using Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications;

namespace Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Difference
{
    [IoC]
    internal class ConvertDifferenceToSpecification : ConvertProcessOperationToSpecification
    {
        /// <summary>
        /// These ids appear inside the formula strings, so they must stay the same as the names
        /// passed to AddAllInputs, AddAllOutputs, AddInput and AddOutput.
        /// </summary>
        private const string AllOutputsId = "Out00";
        private const string AllInputsId = "In00";
        private const string OutputId = "Out01";
        private const string InputId = "In01";

        public ConvertDifferenceToSpecification(IProcessOperationsService processOperationsService, IProcessSpecificationRepository processSpecificationRepository, ISpecifyProcessDomainService specifyProcessDomainService) : base(processOperationsService, processSpecificationRepository, specifyProcessDomainService)
        {
        }

        public override ProcessSpecification Convert(ProcessOperationConfiguration configuration)
        {
            // The cast throws InvalidCastException for any other configuration type.
            var config = (DifferenceConfiguration)configuration;

            var specification = GetEmptyUserDefinedProcessSpecification(configuration);

            if (config.Direction == SpecificationDirection.ToInput)
            {
                AddAllInputs(specification, AllInputsId, specification.Interface.AllArrows);
                AddAllOutputs(specification, OutputId, specification.Interface.AllArrows);

                var incomingArrowIds = ProcessOperationsService.GetIncomingArrowIds(new ProcessInfo(configuration.ModelId, configuration.ProcessId));
                var outgoingArrowIds = ProcessOperationsService.GetOutgoingArrowIds(new ProcessInfo(configuration.ModelId, config.ConnectedProcessId));
                // First throws InvalidOperationException if the connected process sends no arrow
                // into this process; if several arrows are shared, the first one in incoming order
                // is taken.
                var disconnectedArrowId = incomingArrowIds.Intersect(outgoingArrowIds).First();

                AddInput(specification, InputId, config.EntryId, disconnectedArrowId, OutputId + " - " + AllInputsId);
            }
            else if (config.Direction == SpecificationDirection.ToOutput)
            {
                AddAllInputs(specification, InputId, specification.Interface.AllArrows);
                AddAllOutputs(specification, AllOutputsId, specification.Interface.AllArrows);

                var outgoingArrowIds = ProcessOperationsService.GetOutgoingArrowIds(new ProcessInfo(configuration.ModelId, configuration.ProcessId));
                var incomingArrowIds = ProcessOperationsService.GetIncomingArrowIds(new ProcessInfo(configuration.ModelId, config.ConnectedProcessId));
                // Mirrors the ToInput search: the arrow must leave this process and enter the
                // connected one, and First throws when there is none.
                var disconnectedArrowId = outgoingArrowIds.Intersect(incomingArrowIds).First();

                AddOutput(specification, OutputId, config.EntryId, disconnectedArrowId, InputId + " - " + AllOutputsId);
            }

            // A direction other than ToInput or ToOutput returns the empty user-defined
            // specification unchanged.
            return specification;
        }
    }
}
