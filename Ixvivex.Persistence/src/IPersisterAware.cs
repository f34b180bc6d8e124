/*
 * Lets an object receive or expose the IPersister it works with.
 */
using Ixvivex.Core.Runtime;

namespace Ixvivex.Persistence  {
	public interface IPersisterAware {
		IPersister Persister { get; set; }
	}
}
