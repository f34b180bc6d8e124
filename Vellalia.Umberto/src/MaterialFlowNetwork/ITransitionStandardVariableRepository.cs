using System.Collections.Generic;
using Ixvivex.Persistence;
using Vellalia.Umberto.Material;

namespace Vellalia.Umberto.MaterialFlowNetwork
{
    public interface ITransitionStandardVariableRepository : IDomainRepository
    {
        /// <summary>
        /// The variables of the material in every transition specification.
        /// </summary>
        IEnumerable<ITransitionStandardVariable> ForMaterial(IMaterial material);
    }
}
