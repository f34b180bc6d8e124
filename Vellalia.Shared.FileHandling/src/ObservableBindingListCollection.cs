/*
 * Keeps one list that both INotifyCollectionChanged listeners and Windows Forms IBindingList
 * listeners observe. Each base CollectionChanged action is turned into a matching ListChanged
 * event. Property changes of items that implement INotifyPropertyChanged become Replace
 * notifications, so a bound row refreshes when a property of its item changes. The collection's
 * own CollectionChanged handler adds and removes those item subscriptions. Sorting works in place
 * on the underlying List<T> by a property descriptor. ListChanged and ListSortStarted are posted
 * to the given synchronization context when raised from a different one.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Threading;

namespace Vellalia.Shared.FileHandling
{
    /// <summary>
    /// ObservableCollection that also raises IBindingList events for Windows Forms binding,
    /// marshalled to the given context. Bound views take the columns from T (Mono would take them
    /// from the first item's runtime type), so rows of different types share them.
    /// </summary>
    public sealed class ObservableBindingListCollection<T> : ObservableCollection<T>, IBindingList, IRaiseItemChangedEvents, ITypedList where T : class
    {
        public bool SupportsChangeNotification { get; } = true;
        public bool SupportsSorting { get; } = true;
        public bool RaisesItemChangedEvents { get; } = true;
        /// <summary>
        /// Null means both events are raised synchronously on whichever thread makes the change.
        /// </summary>
        private readonly SynchronizationContext m_SyncContext;

        public ObservableBindingListCollection(SynchronizationContext syncContext = null)
        {
            m_SyncContext = syncContext;
            // Subscribing to its own event lets every add, remove or replace attach or detach the
            // item PropertyChanged handlers.
            CollectionChanged += FullObservableCollectionCollectionChanged;
        }

        /// <summary>
        /// Nothing sets these four, so they stay false; AddNew and Find throw to match.
        /// </summary>
        public bool AllowNew { get; }
        public bool AllowEdit { get; }
        public bool AllowRemove { get; }
        public bool SupportsSearching { get; }
        // ReSharper disable once MemberCanBePrivate.Global
		// This is part of the IBindingList-interface
        public bool IsSorted { get; private set; }
        public PropertyDescriptor SortProperty { get; private set; }
        public ListSortDirection SortDirection { get; private set; }


        void IBindingList.AddIndex(PropertyDescriptor property)
        {
        }

        object IBindingList.AddNew()
        {
            throw new NotSupportedException("This method is not supported");
        }

        /// <summary>
        /// Sorting happens only when Items is a List&lt;T&gt;, which it is for a collection built
        /// with the default Collection&lt;T&gt; constructor. Otherwise the property and direction
        /// are stored, but nothing is sorted or raised. The sort bypasses the collection's own
        /// change events. A single ListChanged Reset tells bound views to reload, and
        /// CollectionChanged listeners are not notified.
        /// </summary>
        public void ApplySort(PropertyDescriptor prop, ListSortDirection direction)
        {
            SortProperty = prop;
            SortDirection = direction;
            if (Items is List<T> list)
            {
                OnListSortStarted();
                // List<T>.Sort is not stable, so rows with equal sort values may change their
                // relative order.
                list.Sort(Compare);
                IsSorted = true;
                OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
            }
        }

        int IBindingList.Find(PropertyDescriptor property, object key)
        {
            throw new NotSupportedException("This method is not supported");
        }

        void IBindingList.RemoveIndex(PropertyDescriptor property)
        {
        }

        /// <summary>
        /// Columns come from the static type T and not from each item's runtime type, so properties
        /// that exist only on subclasses are not offered.
        /// </summary>
        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors) => TypeDescriptor.GetProperties(typeof(T));

        public string GetListName(PropertyDescriptor[] listAccessors) => typeof(T).Name;

        /// <summary>
        /// Only clears the sort state. Items keep their sorted order, and no event is raised.
        /// </summary>
        public void RemoveSort()
        {
            SortDirection = ListSortDirection.Ascending;
            SortProperty = null;
            IsSorted = false;
        }

        /// <summary>
        /// The base call runs first, so the item-subscription handler has run before the
        /// IBindingList event goes out. For Add, Replace and Move, the new index is the primary
        /// index and the old index is the second; for an Add, the old index is -1.
        /// </summary>
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnCollectionChanged(e);
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, e.NewStartingIndex, e.OldStartingIndex));
                    break;
                case NotifyCollectionChangedAction.Remove:
                    OnListChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, e.OldStartingIndex));
                    break;
                case NotifyCollectionChangedAction.Replace:
                    OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, e.NewStartingIndex, e.OldStartingIndex));
                    break;
                case NotifyCollectionChangedAction.Move:
                    OnListChanged(new ListChangedEventArgs(ListChangedType.ItemMoved, e.NewStartingIndex, e.OldStartingIndex));
                    break;
                case NotifyCollectionChangedAction.Reset:
                    OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, e.NewStartingIndex, e.OldStartingIndex));
                    break;
            }
        }

        /// <summary>
        /// A Reset carries no OldItems, so the subscription handler cannot detach cleared items.
        /// The handlers are removed here, before the base clears, or cleared items would stay
        /// subscribed and keep raising item notifications.
        /// </summary>
        protected override void ClearItems()
        {
            foreach (var item in Items)
            {
                if (item is INotifyPropertyChanged notifyPropertyChanged)
                    notifyPropertyChanged.PropertyChanged -= ItemPropertyChanged;
            }

            base.ClearItems();
        }

        /// <summary>
        /// Matches with the stored items' Equals, so obj is the stored instance equal to otherObj,
        /// which may be a different object. When nothing matches, obj stays null.
        /// </summary>
        public bool Contains(T otherObj, out T obj)
        {
            obj = null;
            foreach (var t in Items)
            {
                if (t.Equals(otherObj))
                {
                    obj = t;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Descending only negates the ascending result; for example, 3 becomes -3.
        /// </summary>
        private int Compare(T first, T second)
        {
            var result = OnComparison(first, second);
            if (SortDirection == ListSortDirection.Ascending)
            {
                return result;
            }

            return -result;
        }

        /// <summary>
        /// SortProperty must already be set, as ApplySort does. Nulls equal each other and sort
        /// before any value. An IComparable value uses its CompareTo. Other values that are Equals
        /// count as 0, and the rest fall back to ordinal comparison of their ToString text, so "B"
        /// (66) sorts before "a" (97).
        /// </summary>
        private int OnComparison(T first, T second)
        {
            var value1 = first == null ? null : SortProperty.GetValue(first);
            var value2 = second == null ? null : SortProperty.GetValue(second);

            if (value1 == null)
            {
                return (value2 == null) ? 0 : -1;
            }

            if (value2 == null)
            {
                return 1;
            }

            if (value1 is IComparable comparable)
            {
                return comparable.CompareTo(value2);
            }

            if (value1.Equals(value2))
            {
                return 0;
            }

            return string.Compare(value1.ToString(), value2.ToString(), StringComparison.Ordinal);
        }

        private void FullObservableCollectionCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
                foreach (var item in e.NewItems)
                {
                    if (item is INotifyPropertyChanged notifyPropertyChanged)
                        notifyPropertyChanged.PropertyChanged += ItemPropertyChanged;
                }

            if (e.OldItems != null)
                foreach (var item in e.OldItems)
                {
                    if (item is INotifyPropertyChanged notifyPropertyChanged)
                        notifyPropertyChanged.PropertyChanged -= ItemPropertyChanged;
                }
        }

        /// <summary>
        /// Reports an item's property change as a Replace of the item with itself at its current
        /// index, which becomes ListChanged ItemChanged. The subscription handler then adds and
        /// removes the same handler for that item, leaving exactly one subscription.
        /// </summary>
        private void ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var resetEvent = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, sender, sender,
                IndexOf((T)sender));
            OnCollectionChanged(resetEvent);
        }

        public event ListChangedEventHandler ListChanged;

        public event EventHandler ListSortStarted;

        private void OnListChanged(ListChangedEventArgs args)
        {
            var handler = ListChanged;
            if (handler != null)
            {
                // Posting happens only when a context was given and the caller is on another one.
                // The handler is read into a local first, so a later unsubscribe does not drop an
                // event that is already posted. Posted events run later, so their index may refer
                // to a list that has changed since.
                if (m_SyncContext != null && m_SyncContext != SynchronizationContext.Current)
                {
                    m_SyncContext.Post(args2 => handler(this, (ListChangedEventArgs)args2), args);
                }
                else
                {
                    handler(this, args);
                }
            }
        }

        private void OnListSortStarted()
        {
            var handler = ListSortStarted;
            if (handler != null)
            {
                if (m_SyncContext != null && m_SyncContext != SynchronizationContext.Current)
                {
                    m_SyncContext.Post(_ => handler(this, EventArgs.Empty), null);
                }
                else
                {
                    handler(this, EventArgs.Empty);
                }
            }
        }
    }
}
