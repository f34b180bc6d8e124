/*
 * Builds a split specification that divides one total among neighbouring processes in proportion
 * to configured ratios. A link variable collects all flows on the source side. For each ratio, an
 * expression variable is bound to the arrow connecting this process to that ratio's process; its
 * expression is the total times the ratio divided by the sum of all ratios. Variables are numbered
 * from 1 in the order in which the ratios were configured.
 */
using Vellalia.Core;
using System.Globalization;
using System.Linq;
using Vellalia.eSankey.Calculation.DomainModel.Entries;
using Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications;

namespace Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Split
{
    [IoC]
    internal class ConvertSplitToSpecification : ConvertProcessOperationToSpecification
    {
        private const string InputId = "In00";
        private const string OutputId = "Out00";
        private const string InPrefix = "In";
        private const string OutPrefix = "Out";

        public ConvertSplitToSpecification(IProcessOperationsService processOperationsService,
            IProcessSpecificationRepository processSpecificationRepository,
            ISpecifyProcessDomainService specifyProcessDomainService) :
            base(processOperationsService, processSpecificationRepository, specifyProcessDomainService)
        {
        }

        public override ProcessSpecification Convert(ProcessOperationConfiguration configuration)
        {
            var splitConfiguration = (SplitConfiguration)configuration;
            var specification = GetEmptyUserDefinedProcessSpecification(configuration);

            // Example: ratios 2 and 3 sum to 5, so in ToOutput the outputs become Out1 = In00 * 2
            // / 5 and Out2 = In00 * 3 / 5. A sum of zero or less is replaced by 1, so the
            // expression never divides by zero; if every ratio is 0, each expression becomes In00
            // * 0 / 1.
            var ratioSum = splitConfiguration.ProcessRatios.Sum(arrowConfiguration => arrowConfiguration.Ratio);
            ratioSum = ratioSum <= 0 ? 1 : ratioSum;

            if (splitConfiguration.Direction == SpecificationDirection.ToInput)
            {
                AddAllOutputs(specification, OutputId, specification.Interface.AllArrows);

                var incomingArrowCollection =
                    ProcessOperationsService.GetIncomingArrowIds(
                        new ProcessInfo(configuration.ModelId, configuration.ProcessId));
                var i = 1;
                foreach (var processRatio in splitConfiguration.ProcessRatios)
                {
                    var outgoingArrowCollection =
                        ProcessOperationsService.GetOutgoingArrowIds(
                            new ProcessInfo(configuration.ModelId, processRatio.ProcessId));
                    // The chosen arrow is one that enters this process and also leaves the ratio's
                    // process. First throws InvalidOperationException if the two processes are not
                    // directly connected in that way.
                    var arrowId = incomingArrowCollection.Intersect(outgoingArrowCollection).First();

                    // Numbers are written with the invariant culture, so the decimal separator in
                    // the expression is always a dot whatever the current culture; a ratio of 0.5
                    // appears as 0.5.
                    AddAllOutputsInput(specification, $"{InPrefix}{i}", arrowId,
                        $"{OutputId} * {processRatio.Ratio.ToString(CultureInfo.InvariantCulture)} / {ratioSum.ToString(CultureInfo.InvariantCulture)}");
                    i++;
                }
            }
            else if (splitConfiguration.Direction == SpecificationDirection.ToOutput)
            {
                AddAllInputs(specification, InputId, specification.Interface.AllArrows);

                var outgoingArrowCollection =
                    ProcessOperationsService.GetOutgoingArrowIds(
                        new ProcessInfo(configuration.ModelId, configuration.ProcessId));
                var j = 1;
                foreach (var processRatio in splitConfiguration.ProcessRatios)
                {
                    var incomingArrowCollection =
                        ProcessOperationsService.GetIncomingArrowIds(
                            new ProcessInfo(configuration.ModelId, processRatio.ProcessId));
                    // Same matching in the other direction: the chosen arrow leaves this process
                    // and enters the ratio's process.
                    var arrowId = outgoingArrowCollection.Intersect(incomingArrowCollection).First();

                    AddAllInputsOutput(specification, $"{OutPrefix}{j}", arrowId,
                        $"{InputId} * {processRatio.Ratio.ToString(CultureInfo.InvariantCulture)} / {ratioSum.ToString(CultureInfo.InvariantCulture)}");
                    j++;
                }
            }
            return specification;
        }
    }
}
