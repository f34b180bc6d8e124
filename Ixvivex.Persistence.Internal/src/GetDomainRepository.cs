/*
 * Resolves a domain repository of the requested type through the domain model store held by the
 * given object, registered as a component under the getter interface.
 */
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Utilities;
using Ixvivex.DomainModel;

namespace Ixvivex.Persistence.Internal
{

    [UsedImplicitly]
    [Component(typeof(IGetDomainRepository), typeof(GetDomainRepository), "ixvivex.persistence.internal.getDomainRepository", "ixvivex.persistence.internal")]
    public class GetDomainRepository : IGetDomainRepository
    {

        [UsedImplicitly]
        public GetDomainRepository()
        {
        }

        public T Of<T>(IDomainModelStoreAware o) where T : class, IDomainRepository
        {
            // No caching or checks here; each call asks the object's store again.
            return o.DomainModelStore.GetDomainRepository<T>();
        }
    }

}
