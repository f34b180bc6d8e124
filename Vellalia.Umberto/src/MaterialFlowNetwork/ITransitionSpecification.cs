using System.Collections.Generic;
using Ixvivex.DomainModel.Default;

namespace Vellalia.Umberto.MaterialFlowNetwork
{
    /// <summary>
    /// The inputs and outputs of a transition of a material flow network.
    /// </summary>
    public interface ITransitionSpecification : IDomainBase
    {
        IList<ITransitionStandardVariable> Variables { get; }

        /// <summary>
        /// The wrapper is kept until it is invalidated.
        /// </summary>
        IAllocationWrapper GetAllocationWrapper();

        /// <summary>
        /// Must be called when a variable's material type changed, since the wrapper sorts the
        /// variables by it.
        /// </summary>
        void InvalidateAllocationWrapper();
    }
}
