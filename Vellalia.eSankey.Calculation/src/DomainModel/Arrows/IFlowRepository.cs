/*
 * Contract for a model's flows: it reads manual and computed flows per arrow, deletes calculated
 * flows, and tries to create computed flows, reporting messages keyed by type.
 */
using System.Collections.Generic;
using Vellalia.eSankey.Calculation.DomainModel.Arrows;

namespace Vellalia.eSankey.Calculation.DomainModel.Arrows
{
    public interface IFlowRepository
    {
        void DeleteCalculatedFlows(ModelId modelId);
        bool TryCreateComputedFlows(ModelId modelId, IEnumerable<Flow> flows, out IReadOnlyDictionary<string, string> messagesByType);
        IEnumerable<Flow> GetManualFlows(ModelId modelId, ArrowId arrowId);
        IEnumerable<Flow> GetComputedFlows(ModelId modelId, ArrowId arrowId);
    }
}
