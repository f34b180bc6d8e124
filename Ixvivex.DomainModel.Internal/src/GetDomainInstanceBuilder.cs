/*
 * Fetches an instance builder of type T by Id from the activator of the store that the given
 * object reports; that store must already be set on the object.
 */
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Utilities;

namespace Ixvivex.DomainModel.Internal
{
    [UsedImplicitly]
    [Component(typeof (IGetDomainInstanceBuilder), typeof (GetDomainInstanceBuilder), "ixvivex.domainModel.internal.domainInstanceBuilder", "ixvivex.domainModel.internal")]
    public class GetDomainInstanceBuilder : IGetDomainInstanceBuilder
    {
        [UsedImplicitly]
        public GetDomainInstanceBuilder()
        {
        }

        public T For<T>(IDomainModelStoreAware o, string builderId) where T : class, IDomainInstanceBuilder
        {
            return o.DomainModelStore.Activator.GetInstanceBuilder<T>(builderId);
        }
    }
}
