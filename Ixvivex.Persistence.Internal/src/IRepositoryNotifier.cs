/*
 * Declares the four events a repository raises on item creation, update, deletion and
 * list-property update.
 */
namespace Ixvivex.Persistence.Internal
{
    using System;
    using Ixvivex.DomainModel.MessageBus;
    internal interface IRepositoryNotifier
    {
        event EventHandler<ItemCreatedEventArgs> ItemCreated;
        event EventHandler<ItemUpdatedEventArgs> ItemUpdated;
        event EventHandler<ItemListPropertyUpdatedEventArgs> ItemListPropertyUpdated;
        event EventHandler<ItemDeletedEventArgs> ItemDeleted;
    }
}
