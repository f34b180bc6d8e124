/*
 * Minimal transaction contract with begin, rollback and commit operations.
 */
namespace Ixvivex.Persistence {
	public interface ITransaction {
		void Begin();
		void Rollback();
		void Commit();
	}
}
