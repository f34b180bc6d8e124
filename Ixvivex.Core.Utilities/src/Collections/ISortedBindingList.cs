namespace Ixvivex.Core.Utilities.Collections
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;

    /// <summary>
    /// Defines a binding list that supports sorted insertion, item moving and batch processing of change events.
    /// </summary>
    /// <typeparam name="T">The bindable type.</typeparam>
    public interface ISortedBindingList<T> : IBindingList<T>, IBindingList, IList<T>, ICancelAddNew,
        IRaiseItemChangedEvents
    {
        /// <summary>
        /// Signals removal of an item from within this collection.
        /// </summary>
        event EventHandler<RemovedItemEventArgs<T>> RemovedItem;

        /// <summary>
        /// Signals that an item is going to be removed.
        /// </summary>
        event EventHandler RemovingItem;

        /// <summary>
        /// Signals that an item is going to be inserted.
        /// </summary>
        event EventHandler<InsertingItemEventArgs<T>> InsertingItem;

        /// <summary>
        /// Gets the index of the sorted item.
        /// </summary>
        /// <param name="item">The item to gather the index for.</param>
        /// <returns>The sorted index.</returns>
        int GetSortedIndex(T item);

        /// <summary>
        /// Moves an item in the list one position up.
        /// </summary>
        /// <param name="item">The item to move.</param>
        void MoveItemUp(T item);

        /// <summary>
        /// Moves an item in the list one position down.
        /// </summary>
        /// <param name="item">The item to move.</param>
        void MoveItemDown(T item);

        /// <summary>
        /// Moves an item in the list to the specified new position.
        /// </summary>
        /// <param name="newIndex">New position of item.</param>
        /// <param name="item">The item to move.</param>
        void MoveTo(int newIndex, T item);

        /// <summary>
        /// Gets a value indicating whether list change events are raised.
        /// </summary>
        /// <value>
        /// <c>True</c> if list change events are raised; otherwise <c>False</c>.
        /// </value>
        bool RaiseListChangedEvents { get; }

        /// <summary>
        /// Starts batch processing, during which list change events are collected instead of raised.
        /// </summary>
        void StartBatchProcessing();

        /// <summary>
        /// Completes batch processing and raises the collected list change events at once.
        /// </summary>
        void FinishBatchProcessing();
    }
}
