/*
 * Listener contract for repository changes, with one method taking a sender and event args for
 * each kind of change: item created, updated or deleted, and a list property updated.
 */
using Ixvivex.DomainModel;
using Ixvivex.DomainModel.MessageBus;

namespace Ixvivex.Persistence {
	public interface IRepositoryListener {
		#region OnItemCreated
		void OnItemCreated(object sender, ItemCreatedEventArgs e);
		#endregion
		#region OnItemUpdated
		void OnItemUpdated(object sender, ItemUpdatedEventArgs e);
		#endregion
		#region OnItemDeleted
		void OnItemDeleted(object sender, ItemDeletedEventArgs e);
		#endregion
		#region OnItemListPropertyUpdated
		void OnItemListPropertyUpdated(object sender, ItemListPropertyUpdatedEventArgs e);
		#endregion
	}
}
