namespace Ixvivex.DomainModel.MessageBus
{
	using System;
	using System.Collections.Generic;

	using Ixvivex.Core.Runtime.CodeAnalysis;
	using Ixvivex.Core.Runtime.Filters;

	/// <summary>
	/// Defines the basic Ixvivex.DomainModel message bus functionality.
	/// </summary>
	public interface IMessageBus
	{
		#region events

		/// <summary>
		/// Event raised when a new domain model item instance is created. The event data <b>item</b> contains the
		/// new domain model instance.
		/// </summary>
		event EventHandler<ItemCreatedEventArgs> ItemCreated;

		/// <summary>
		/// Event raised when a new domain model item instance is updated. The event data <b>item</b> contains the
		/// updated domain model instance.
		/// </summary>
		event EventHandler<ItemUpdatedEventArgs> ItemUpdated;

		/// <summary>
		/// Event raised when a new domain model item property list is updated. The event data <b>item</b> contains
		/// the updated domain model instance that is the owner of the list property instance.
		/// </summary>
		event EventHandler<ItemListPropertyUpdatedEventArgs> ItemListPropertyUpdated;


		/// <summary>
		/// Event raised when a domain model item instance is being deleted. The event data <b>item</b> contains the item that is
		/// about to be deleted.
		/// </summary>
		event EventHandler<ItemDeletedEventArgs> ItemDeleted;

		/// <summary>
		/// Event raised when a domain model store is opened/closed. The event data <b>item</b> contains the
		/// store that has been opened/closed.
		/// </summary>
		event EventHandler<DomainModelStoreChangedEventArgs> DomainModelStoreChanged;


		/// <summary>
		/// Event raised when a begin update methodization is about to be started/resumed. The event data <b>item</b>
		/// contains an <c>Ixvivex.DomainModel.MessageBus.BeginUpdateEventArgs</c> describing the event.
		/// </summary>
		event EventHandler<BeginUpdateEventArgs> BeforeBeginUpdate;


		/// <summary>
		/// Event raised when a begin update methodization has been started/resumed. The event data <b>item</b>
		/// contains an <c>Ixvivex.DomainModel.MessageBus.BeginUpdateEventArgs</c> describing the event.
		/// </summary>
		event EventHandler<BeginUpdateEventArgs> BeginUpdate;


		/// <summary>
		/// Event raised when an end update methodization is about to be started/paused. The event data <b>item</b>
		/// contains an <c>Ixvivex.DomainModel.MessageBus.EndUpdateEventArgs</c> describing the event.
		/// </summary>
		event EventHandler<EndUpdateEventArgs> EndUpdate;


		/// <summary>
		/// Event raised when an end update methodization is about to be started/paused. The event data <b>item</b>
		/// contains an <c>Ixvivex.DomainModel.MessageBus.EndUpdateEventArgs</c> describing the event.
		/// </summary>
		event EventHandler<EndUpdateEventArgs> AfterEndUpdate;


		/// <summary>
		/// Raised as the bus starts resuming.
		/// </summary>
		event EventHandler<EventArgs> BeginResume;

		event EventHandler<EventArgs> EndResume;

		#endregion // events

		#region methods

		/// <summary>
		/// Registers a filter that decides which events reach the handler.
		/// </summary>
		void RegisterMessageFilter<THandler>(THandler handler, IFilter<EventArgs> filter);

		/// <summary>
		/// Removes every filter of the handler.
		/// </summary>
		void ClearMessageFilter<THandler>(THandler handler);

		void RemoveMessageFilter<THandler>(THandler handler, IFilter<EventArgs> filter);

		/// <summary>
		/// Creates a named filter instance.
		/// </summary>
		IFilter<object> CreateMessageFilterInstance(string name);

		/// <summary>
		/// Raises the ItemCreated event passing the specified item instance as the event's sender. The
		/// event filtering service will determine, whether the event is dispatched to the event listeners.
		/// </summary>
		/// <param name="item">The new instance of a domain model item.</param>
		void RaiseItemCreated(object item);

		/// <summary>
		/// Raises the ItemUpdated event passing the specified item instance as the event's sender. The
		/// event filtering service will determine, whether the event is dispatched to the event listeners.
		/// </summary>
		/// <param name="item">The updated item instance.</param>
		/// <param name="updatedProperty">The item's updated property name.</param>
		/// <param name="oldValue">The old value of the updated property in <paramref name="item"/>.</param>
		/// <param name="newValue">The new value of the updated property in <paramref name="item"/>.</param>
		void RaiseItemUpdated(object item, string updatedProperty, object oldValue, object newValue);

		/// <summary>
		/// Raises the ItemDeleted event passing the specified item instance as the event's sender. The
		/// event filtering service will determine, whether the event is dispatched to the event listeners.
		/// </summary>
		/// <param name="item">The instance of a domain model item that is about to be deleted.</param>
		void RaiseItemDeleted(object item);

		/// <summary>
		/// Raises the ItemDeleted event passing the specified item instance as the event's sender. The
		/// event filtering service will determine, whether the event is dispatched to the event listeners.
		/// </summary>
		/// <param name="item">The instance of a domain model item that is about to be deleted.</param>
		/// <param name="deleteSubgraph">A list of objects which are going to be deleted.</param>
		void RaiseItemDeleted(object item, IDictionary<Type, Iesi.Collections.ISet> deleteSubgraph);

		/// <summary>
		/// Raises the ItemListPropertyUpdated event passing the specified item instance as the event's sender.
		/// The event filtering service will determine, whether the event is dispatched to the event listeners.
		/// </summary>
		/// <param name="item">The item instance that has been updated.</param>
		/// <param name="updatedProperty">The item's list property name</param>
		/// <param name="operation">The operation performed on the list property.</param>
		/// <param name="affectedEntry">The entry added or removed from the list property.</param>
		void RaiseItemListPropertyUpdated(object item, string updatedProperty, ListPropertyOperation operation, object affectedEntry);

		/// <summary>
		/// Raises the DomainModelStoreChanged event passing the affected store instance as the event's sender. The
		/// event filtering service will determine, whether the event is dispatched to the event listeners.
		/// </summary>
		/// <remarks>
		/// Not all <see cref="IDomainModelStore"/> implementations will have their <b>MessageBus</b> set.
		/// </remarks>
		void RaiseDomainModelStoreChanged(DomainModelStoreEventType eventType, IDomainModelStore affectedStore);

		/// <summary>
		/// Marked experimental; its signature may change.
		/// </summary>
		[Experimental("Signature might be subject of changes.")]
		IOperation RaiseBeginUpdate(object rootObject, bool eventProcessingDelayed);

		/// <summary>
		/// Returns the operation that must be passed to RaiseEndUpdate to close it.
		/// </summary>
		IOperation RaiseBeginUpdate(object rootObject, bool eventProcessingDelayed, string description);

		void RaiseEndUpdate(IOperation operation);

		#endregion // methods
	}
}
