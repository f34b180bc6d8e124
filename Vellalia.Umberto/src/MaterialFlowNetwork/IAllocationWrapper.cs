using Ixvivex.DomainModel;
using Vellalia.Umberto.Common;

namespace Vellalia.Umberto.MaterialFlowNetwork
{
    /// <summary>
    /// Computes how a transition's expenses are allocated to its outputs.
    /// </summary>
    public interface IAllocationWrapper
    {
        /// <summary>
        /// Brings the allocations up to date after the given variable changed; the changed
        /// variables are saved in the conversation.
        /// </summary>
        void UpdateExpenseAllocations(ITransitionStandardVariable variable, InventoryAssessmentType assessmentType, IConversation conversation, AllocationUpdateType updateType);
    }
}
