/*
 * Flow queries and computed-flow maintenance per document. The manual and computed getters take an
 * optional ArrowId that defaults to null, and creation reports per-flow failures through
 * IFlowCreationResult.
 */
using System;
using System.Collections.Generic;
using Vellalia.eSankey.Plugin.Contract.DomainModel.Document;

namespace Vellalia.eSankey.Plugin.Contract.DomainModel
{
    public interface IFlowService
    {
        IEnumerable<IFlow> GetFlows(DocumentId documentId);
        IEnumerable<IFlow> GetManualFlows(DocumentId documentId, ArrowId arrowId = null);
        IEnumerable<IFlow> GetComputedFlows(DocumentId documentId, ArrowId arrowId = null);
        IFlowCreationResult TryCreateComputedFlows(DocumentId documentId, IEnumerable<IFlow> flows);
        void DeleteComputedFlows(DocumentId documentId);
        /// <summary>
        /// Each tuple names a flow by its arrow and entry, matching IFlow's ArrowId and EntryId.
        /// </summary>
        void SetFlowsToCalculated(DocumentId documentId, IEnumerable<Tuple<ArrowId, EntryId>> flows);
    }
}
