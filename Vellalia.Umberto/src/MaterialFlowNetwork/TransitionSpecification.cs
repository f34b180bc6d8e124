/*
 * Holds a transition's inputs and outputs and builds the allocation wrapper over them on first
 * request, keeping it until InvalidateAllocationWrapper drops it.
 */
using System.Collections.Generic;
using Ixvivex.DomainModel;
using Ixvivex.DomainModel.Default;

namespace Vellalia.Umberto.MaterialFlowNetwork
{
    [DomainType(BundleConstants.DomainTypes.TransitionSpecification, BundleConstants.Bundles.MaterialFlowNetwork, typeof(ITransitionSpecification), typeof(TransitionSpecification), Name = "Transition Specification")]
    public class TransitionSpecification : UndoableDomainBase, ITransitionSpecification
    {
        private IList<ITransitionStandardVariable> m_Variables = new List<ITransitionStandardVariable>();

        private AllocationWrapper m_AllocationWrapper;

        public IList<ITransitionStandardVariable> Variables
        {
            get { return m_Variables; }
        }

        public IAllocationWrapper GetAllocationWrapper()
        {
            // The wrapper filters the output material variables once, when it is built, so a
            // variable added later, or one whose IsOutput or MaterialType changed, counts only
            // after invalidation.
            return m_AllocationWrapper ?? (m_AllocationWrapper = new AllocationWrapper(this));
        }

        public void InvalidateAllocationWrapper()
        {
            m_AllocationWrapper = null;
        }
    }
}
