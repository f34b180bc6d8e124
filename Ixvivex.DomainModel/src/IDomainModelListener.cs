/*
 * Listener identified by Id that can be suspended and resumed. It has one handler for each message
 * bus item event: created, deleted, list property updated and updated.
 */
namespace Ixvivex.DomainModel
{
  using Ixvivex.DomainModel.MessageBus;

  public interface IDomainModelListener
  {
    string Id { get; }
    bool IsSuspended { get; }

    void Suspend();
    void Resume();

    void ItemCreated(object sender, ItemCreatedEventArgs args);
    void ItemDeleted(object sender, ItemDeletedEventArgs args);
    void ItemListPropertyUpdated(object sender, ItemListPropertyUpdatedEventArgs args);
    void ItemUpdated(object sender, ItemUpdatedEventArgs args);
  }
}
