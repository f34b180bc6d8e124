/*
 * Declares a generic binding list contract that adds item removal and insertion events, a
 * sorted-index lookup, and methods to move an item. It also exposes a read-only flag for raising
 * events and paired batch start and finish calls.
 */
using System;
using System.ComponentModel;

namespace Vellalia.Common.Core.Collections
{
    public interface ISortedBindingList<T> : IBindingList<T>
    {
        event EventHandler<RemovedItemEventArgs<T>> RemovedItem;

        event EventHandler RemovingItem;

        event EventHandler<InsertingItemEventArgs<T>> InsertingItem;

        int GetSortedIndex(T item);

        void MoveItemUp(T item);

        void MoveItemDown(T item);

        void MoveTo(int newIndex, T item);

        bool RaiseListChangedEvents { get; }

        void StartBatchProcessing();
        void FinishBatchProcessing();
    }
}
