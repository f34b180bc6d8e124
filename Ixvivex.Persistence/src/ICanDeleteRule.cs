/*
 * Delete rule with an added per-entity check of whether that entity may be deleted.
 */
namespace Ixvivex.Persistence {
	public interface ICanDeleteRule : IDeleteRule {
		bool CanDelete(object entity);
	}
}
