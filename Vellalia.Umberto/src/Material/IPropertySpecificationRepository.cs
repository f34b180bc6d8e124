/*
 * A store repository that lists the property specifications of one scope.
 */
using System.Collections.Generic;
using Ixvivex.Persistence;

namespace Vellalia.Umberto.Material
{
    public interface IPropertySpecificationRepository : IDomainRepository
    {
        IEnumerable<IPropertySpecification> AllForScope(MaterialPropertyScope scope);
    }
}
