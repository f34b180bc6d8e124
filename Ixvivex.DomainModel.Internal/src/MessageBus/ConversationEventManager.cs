/*
 * Turns domain model message bus notifications into conversation events. The constructor
 * subscribes to the bus's item created, deleted, updated, list-property-updated and end-update
 * events. Each item handler raises ConversationChanged when the change carries an operation, and
 * otherwise raises ConversationFinished with a null operation and just that change. EndUpdate
 * raises ConversationFinished with the update status and an empty change list. Both events are
 * raised through InvokeSafe with the bus's original sender.
 */
namespace Ixvivex.DomainModel.Internal.MessageBus
{
  #region Using Directives

  using System.Collections.Generic;
  using Ixvivex.DomainModel;
  using Ixvivex.DomainModel.MessageBus;
  using Ixvivex.Core.Runtime;
  using Ixvivex.Core.Utilities;

  #endregion "Using Directives"

  [Component(typeof(IConversationEventManager), typeof(ConversationEventManager), "ixvivex.domainModel.components.conversationEventManager", "ixvivex.domainModel.internal")]
  public class ConversationEventManager : IConversationEventManager
  {
    #region Class Implementation

    #region Constructor

    /// <summary>
    /// domainModelService and its MessageBus are dereferenced without checks, so both must be
    /// non-null.
    /// </summary>
    public ConversationEventManager(IDomainModelService domainModelService)
    {
      domainModelService.MessageBus.ItemCreated += DomainModelItemCreated;
      domainModelService.MessageBus.ItemDeleted += DomainModelItemDeleted;
      domainModelService.MessageBus.ItemUpdated += DomainModelItemUpdated;
      domainModelService.MessageBus.ItemListPropertyUpdated += DomainModelItemListPropertyUpdated;
      domainModelService.MessageBus.EndUpdate += DomainModelEndUpdate;
    }

    #endregion Constructor

    #region IConversationEventManager Members

    public event System.EventHandler<ConversationFinishedEventArgs> ConversationFinished;

    public event System.EventHandler<ConversationChangedEventArgs> ConversationChanged;

    #endregion IConversationEventManager Members

    #region Events triggered by base components

    private void DomainModelItemCreated(object sender, Ixvivex.DomainModel.MessageBus.ItemCreatedEventArgs e)
    {
      // A change with no operation is reported as a whole finished conversation on its own. With
      // an operation, it is reported as one change within that operation.
      if (e.Operation == null)
        RaiseConversationFinished(sender, null, e);
      else
        RaiseConversationChangedEvent(sender, e);
    }

    private void DomainModelItemDeleted(object sender, Ixvivex.DomainModel.MessageBus.ItemDeletedEventArgs e)
    {
      if (e.Operation == null)
        RaiseConversationFinished(sender, null, e);
      else
        RaiseConversationChangedEvent(sender, e);
    }

    private void DomainModelItemUpdated(object sender, Ixvivex.DomainModel.MessageBus.ItemUpdatedEventArgs e)
    {
      if (e.Operation == null)
        RaiseConversationFinished(sender, null, e);
      else
        RaiseConversationChangedEvent(sender, e);
    }

    private void DomainModelItemListPropertyUpdated(object sender, Ixvivex.DomainModel.MessageBus.ItemListPropertyUpdatedEventArgs e)
    {
      if (e.Operation == null)
        RaiseConversationFinished(sender, null, e);
      else
        RaiseConversationChangedEvent(sender, e);
    }

    private void DomainModelEndUpdate(object sender, EndUpdateEventArgs e)
    {
      // No item change comes with this event, so the update status is passed as the operation and
      // the change list is empty rather than null.
      RaiseConversationFinished(sender, e.UpdateStatus, new ItemChangedEventArgs[] { });
    }

    #endregion Events triggered by base components

    private void RaiseConversationChangedEvent(object sender, ItemChangedEventArgs e)
    {
      // Callers reach this only when e.Operation is non-null, so the changed event always names an
      // operation.
      ConversationChanged.InvokeSafe(sender, new ConversationChangedEventArgs(e.Operation, e));
    }

    private void RaiseConversationFinished(object sender, IOperation operation, ItemChangedEventArgs eventArg)
    {
      // Wraps the single change in a one-element array so both overloads build the finished event
      // the same way.
      RaiseConversationFinished(sender, operation, (new ItemChangedEventArgs[] { eventArg }));
    }

    private void RaiseConversationFinished(object sender, IOperation operation, IEnumerable<ItemChangedEventArgs> eventArgs)
    {
      ConversationFinished.InvokeSafe(sender, new ConversationFinishedEventArgs(operation, eventArgs));
    }

    #endregion Class Implementation

  }

}
