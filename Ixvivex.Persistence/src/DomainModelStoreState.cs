/*
 * Lifecycle states of a domain model store: open, closing, closed, disposed.
 */
namespace Ixvivex.Persistence {
	public enum DomainModelStoreState { 
		Open,
		Closed,
		IsClosing,
		Disposed 
	}
}
