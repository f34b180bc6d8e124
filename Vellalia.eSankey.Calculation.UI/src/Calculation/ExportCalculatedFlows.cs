/*
 * Turns the flow results of a calculation run into calculated Flow records and stores them for a
 * model through the flow repository. The public Export first translates the default result slice.
 * It keeps only flows with Result status on arrows that are not hidden, remaps arrow ids through
 * the translation context and drops duplicates. It then stores the list and wraps the outcome,
 * together with the flow count, in an ExportFlowsResult.
 */
using System.Collections.Generic;
using System.Linq;
using Vellalia.eSankey.Calculation.DomainModel.Arrows;
using Vellalia.eSankey.Calculation.DomainModel.Entries;
using Vellalia.eSankey.Calculation.DomainModel.Units;
using Vellalia.eSankey.Calculation.Engine.Engine;
using Vellalia.eSankey.Calculation.Engine.Translation;

namespace Vellalia.eSankey.Calculation.UI.Calculation
{
    [Core.IoC]
    internal class ExportCalculatedFlows : IExportCalculatedFlows
    {
        private readonly IFlowRepository m_FlowRepository;

        public ExportCalculatedFlows(IFlowRepository flowRepository)
        {
            m_FlowRepository = flowRepository;
        }

        /// <summary>
        /// The context supplies the hidden and mapped arrow sets that Translate uses to filter and
        /// remap the flows.
        /// </summary>
        public ExportFlowsResult Export(ResultCollection results, NetTranslationContext context, ModelId modelId)
        {
            var calculatedFlows = Translate(results, context);
            return Export(modelId, calculatedFlows);
        }

        IEnumerable<Flow> Translate(ResultCollection results, NetTranslationContext context)
        {
            var flows = new List<Flow>();

            int ctx, tClass, calcType;
            // Without default indices there is no slice to read, so an empty list is returned and
            // Export then hands zero flows to the repository.
            if (!results.TryGetDefaultIndices(out ctx, out tClass, out calcType))
                return flows;

            var flowsByArrowId = new Dictionary<ArrowId, Dictionary<EntryId, Flow>>();

            var calcFlows = results.Flows[ctx, tClass, calcType];
            if (calcFlows == null) return flows;

            foreach (var kvCalcFlow in calcFlows)
            {
                var calcFlow = kvCalcFlow.Value;
                if (calcFlow.Status != CalculatedItemType.Result) continue;

                var unitId = calcFlow.Entry.UnitId;
                var arrowId = new ArrowId(kvCalcFlow.Key.ElementGUID);

                // Hidden arrows are tested by their original id, before any mapping is applied.
                if (context.HiddenArrows.Contains(arrowId)) continue;

                ArrowId internalArrowId;
                // Arrows absent from the mapping keep their own id.
                if (!context.MappedArrows.TryGetValue(arrowId, out internalArrowId))
                    internalArrowId = arrowId;

                var flow = new Flow(calcFlow.Quantity, FlowType.Calculated, calcFlow.Entry.Id, internalArrowId, unitId);

                // The nested dictionary serves only to drop duplicates, so the first flow for a
                // given internal arrow and entry wins. Example: arrows A and B both mapped to C,
                // each carrying entry E, yield one flow on C, taken from whichever item is
                // enumerated first.
                Dictionary<EntryId, Flow> flowsByEntryId;
                if (flowsByArrowId.TryGetValue(internalArrowId, out flowsByEntryId))
                {
                    Flow dummy;
                    if (flowsByEntryId.TryGetValue(flow.EntryId, out dummy)) continue;
                    flowsByEntryId.Add(flow.EntryId, flow);
                }
                else
                {
                    flowsByEntryId = new Dictionary<EntryId, Flow>() { { flow.EntryId, flow } };
                    flowsByArrowId.Add(internalArrowId, flowsByEntryId);
                }
                flows.Add(flow);
            }
            return flows;
        }

        ExportFlowsResult Export(ModelId modelId, IEnumerable<Flow> flows)
        {
            // The list is built once so that the repository and the reported count see the same
            // items, and the count is reported on failure too.
            var flowList = flows.ToList();
            if (m_FlowRepository.TryCreateComputedFlows(modelId, flowList, out var messagesByFailureType))
                return ExportFlowsResult.CreateSuccess(flowList.Count);
            return ExportFlowsResult.CreateFailure(messagesByFailureType, flowList.Count);
        }
    }

    /// <summary>
    /// Immutable export outcome. On success MessagesByFailureType stays null. On failure it is
    /// required and holds the repository's messages.
    /// </summary>
    internal class ExportFlowsResult
    {
        private ExportFlowsResult(int calculatedFlowCount)
        {
            CalculatedFlowCount = calculatedFlowCount;
            Success = true;
        }

        private ExportFlowsResult(
            IReadOnlyDictionary<string, string> messagesByFailureType,
            int calculatedFlowCount)
        {
            if (messagesByFailureType == null)
                throw new System.ArgumentNullException(nameof(messagesByFailureType));
            CalculatedFlowCount = calculatedFlowCount;
            Success = false;
            MessagesByFailureType = messagesByFailureType;
        }

        public bool Success { get; }

        public IReadOnlyDictionary<string, string> MessagesByFailureType { get; }

        public int CalculatedFlowCount { get; }

        public static ExportFlowsResult CreateSuccess(int calculatedFlowCount) => new ExportFlowsResult(calculatedFlowCount);

        public static ExportFlowsResult CreateFailure(
            IReadOnlyDictionary<string, string> messagesByFailureType, int calculatedFlowCount)
            => new ExportFlowsResult(messagesByFailureType, calculatedFlowCount);
    }
}
