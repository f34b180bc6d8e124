/*
 * Contract for supplying a read-only collection of DomainType values.
 */
using System.Collections.Generic;

namespace Vellalia.eSankey.Calculation.DomainModel
{
    public interface IDomainTypeProvider
    {
        IReadOnlyCollection<DomainType> GetTypes();
    }
}
