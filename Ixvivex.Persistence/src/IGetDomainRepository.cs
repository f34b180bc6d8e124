/*
 * Returns a typed domain repository for an object that is aware of its store.
 */
using Ixvivex.DomainModel;

namespace Ixvivex.Persistence {
	public interface IGetDomainRepository {
		T Of<T>(IDomainModelStoreAware o) where T : class, IDomainRepository;
	}
}
