/*
 * Builds a user-defined specification that divides one side of a process across chosen entries in
 * proportion to the configured ratios. For ToInput all outputs are grouped as Out00, and each
 * configured process gets an input In1, In2 and so on, on the arrow it sends into this process.
 * For ToOutput all inputs are grouped as In00, and each configured process gets an output Out1,
 * Out2 and so on, on the arrow this process sends to it. Each entry's formula is the group id
 * times its ratio divided by the sum of all ratios.
 */
using System.Globalization;
using System.Linq;
using Vellalia.Core;
using Vellalia.eSankey.Calculation.DomainModel.Arrows;
using Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications;

namespace Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Transform
{
    [IoC]
    internal class ConvertTransformToSpecification : ConvertProcessOperationToSpecification
    {
        /// <summary>
        /// InputId and OutputId name the grouped side and appear in the formulas, while the
        /// prefixes plus a counter starting at 1 name each entry, which gives In1 rather than In01.
        /// </summary>
        private const string InputId = "In00";
        private const string OutputId = "Out00";
        private const string InPrefix = "In";
        private const string OutPrefix = "Out";

        public ConvertTransformToSpecification(IProcessOperationsService processOperationsService, IProcessSpecificationRepository processSpecificationRepository, ISpecifyProcessDomainService specifyProcessDomainService) : base(processOperationsService, processSpecificationRepository, specifyProcessDomainService)
        {
        }

        public override ProcessSpecification Convert(ProcessOperationConfiguration configuration)
        {
            var config = (TransformConfiguration)configuration;
            var specification = GetEmptyUserDefinedProcessSpecification(configuration);

            // Every configured ratio is summed, including negative values.
            var ratioSum = config.ProcessEntryRatios.Sum(ratioConfiguration => ratioConfiguration.Ratio);
            // A sum that is zero or negative is replaced by 1, so the formula never divides by
            // zero; the ratios are then written as they are, so two ratios of 0 both give "... * 0
            // / 1".
            ratioSum = ratioSum <= 0d ? 1d : ratioSum;

            string ratioSummand;
            if (config.Direction == SpecificationDirection.ToInput)
            {
                AddAllOutputs(specification, OutputId, specification.Interface.AllArrows);

                // The incoming arrows are fetched once before the loop and intersected with each
                // configured process's outgoing arrows.
                var incomingArrowIds = ProcessOperationsService.GetIncomingArrowIds(new ProcessInfo(configuration.ModelId, configuration.ProcessId));

                var i = 1;
                foreach (var entryConfiguration in config.ProcessEntryRatios)
                {
                    var outgoingArrowIds = ProcessOperationsService.GetOutgoingArrowIds(new ProcessInfo(configuration.ModelId, entryConfiguration.ProcessId));
                    // First throws InvalidOperationException when the configured process sends no
                    // arrow into this process.
                    var arrowId = incomingArrowIds.Intersect(outgoingArrowIds).First();
                    var ratio = entryConfiguration.Ratio;
                    // The invariant culture keeps a dot as the decimal separator in the formula.
                    // With ratios 2 and 3, the first input gets "Out00 * 2 / 5" and the second
                    // gets "Out00 * 3 / 5".
                    ratioSummand = OutputId + " * " + ratio.ToString(CultureInfo.InvariantCulture) + " / " + ratioSum.ToString(CultureInfo.InvariantCulture);
                    AddInput(specification, InPrefix + i, entryConfiguration.EntryId, arrowId, ratioSummand);
                    i++;
                }
            }
            else if (config.Direction == SpecificationDirection.ToOutput)
            {
                AddAllInputs(specification, InputId, specification.Interface.AllArrows);

                var outgoingArrowIds = ProcessOperationsService.GetOutgoingArrowIds(new ProcessInfo(configuration.ModelId, configuration.ProcessId));

                var i = 1;
                foreach (var entryConfiguration in config.ProcessEntryRatios)
                {
                    var incomingArrowIds = ProcessOperationsService.GetIncomingArrowIds(new ProcessInfo(configuration.ModelId, entryConfiguration.ProcessId));
                    // The arrow must leave this process and enter the configured one, and First
                    // throws when there is no such arrow.
                    var arrowId = outgoingArrowIds.Intersect(incomingArrowIds).First();
                    var ratio = entryConfiguration.Ratio;
                    // The formula matches the ToInput case with In00 as the base, so ratios 1 and
                    // 1 give "In00 * 1 / 2" for both Out1 and Out2.
                    ratioSummand = InputId + " * " + ratio.ToString(CultureInfo.InvariantCulture) + " / " + ratioSum.ToString(CultureInfo.InvariantCulture);
                    AddOutput(specification, OutPrefix + i, entryConfiguration.EntryId, arrowId, ratioSummand);
                    i++;
                }
            }

            // An empty ratio list adds only the grouped side, and any other direction returns the
            // empty user-defined specification.
            return specification;
        }
    }
}
