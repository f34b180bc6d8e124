/*
 * Runtime part acting as a repository bound to a settable domain model store.
 */
using Ixvivex.DomainModel;
using Ixvivex.Core.Runtime;

namespace Ixvivex.Persistence {
	public interface IDomainRepository : IRuntimePart {
		IDomainModelStore Store { get; set; }
	}
}
