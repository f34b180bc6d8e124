/*
 * Contract for repositories that hold a cache and can reset it.
 */
namespace Ixvivex.Persistence {
	public interface ICachingRepository {
		void ResetCache();
	}
}
