namespace Ixvivex.Core.Utilities.Collections
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Reflection;
    using System.Text.RegularExpressions;
    using Properties;

    /// <summary>
    /// Represents a sorted binding list whose items are always kept sorted.
    /// </summary>
    /// <typeparam name="T">The bindable type.</typeparam>
    [Serializable]
    public class SortedBindingList<T> : BindingList<T>, ISortedBindingList<T>, IBindingListView
        where T : IComparable
    {
        /// <summary>
        /// These fields are not serialized, so sort, filter and batch state are not carried through
        /// serialization.
        /// </summary>
        [NonSerialized] private PropertyDescriptor m_PropertyDescriptor;

        [NonSerialized] protected ListSortDirection m_ListSortDirection;
        [NonSerialized] private List<T> m_OriginalList = new List<T>();
        [NonSerialized] private bool m_IsSorted;
        [NonSerialized] private string m_Filter;
        [NonSerialized] private bool m_Filtered;
        [NonSerialized] private bool m_BatchProcessingStarted;
        [NonSerialized] private List<ListChangedEventArgs> m_SuspendedEvents;

        /// <summary>
        /// Initializes a new <see cref="SortedBindingList{T}"/> instance.
        /// </summary>
        public SortedBindingList()
        {
            RaiseListChangedEvents = true;
        }

        /// <summary>
        /// Initializes a new <see cref="SortedBindingList{T}"/> instance.
        /// </summary>
        /// <param name="list">
        /// An <see cref="IList{T}"/> implementation containing the initial entries for this instance.
        /// </param>
        public SortedBindingList(IList<T> list)
            : base(list)
        {
            RaiseListChangedEvents = true;
        }

        /// <summary>
        /// Gets a value indicating whether the underlying collection supports sorting.
        /// </summary>
        protected override bool SupportsSortingCore
        {
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether the collection is sorted.
        /// </summary>
        protected override bool IsSortedCore
        {
            get { return m_IsSorted; }
        }

        /// <summary>
        /// Removes the sort setting.
        /// </summary>
        protected override void RemoveSortCore()
        {
            m_IsSorted = false;
        }

        /// <summary>
        /// Sorts the underlying list.
        /// </summary>
        /// <param name="prop">The <see cref="PropertyDescriptor"/> instance the sort goes on.</param>
        /// <param name="direction">The sort direction.</param>
        protected override void ApplySortCore(PropertyDescriptor prop, ListSortDirection direction)
        {
            m_PropertyDescriptor = prop;
            m_ListSortDirection = direction;

            // An in-place sort needs the backing store to be a List<T>. With any other backing
            // store the order is left unchanged and IsSorted reports false. The list passed to the
            // IList<T> constructor becomes the backing store itself, so sorting reorders the
            // caller's list.
            if (Items is List<T>)
            {
                var items = (List<T>) Items;
                var pc = new PropertyComparer<T>(prop, direction);
                items.Sort(pc);
                m_IsSorted = true;
            }
            else
            {
                m_IsSorted = false;
            }

            // Reset with index -1 tells bound controls that the whole order changed. During batch
            // processing this event is queued like any other.
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        /// <summary>
        /// Gets the <see cref="PropertyDescriptor"/> instance that is applied for sorting.
        /// </summary>
        protected override PropertyDescriptor SortPropertyCore
        {
            get { return m_PropertyDescriptor; }
        }

        /// <summary>
        /// Gets the sort direction.
        /// </summary>
        protected override ListSortDirection SortDirectionCore
        {
            get { return m_ListSortDirection; }
        }

        /// <summary>
        /// Gets a value indicating whether <see cref="FindCore"/> is supported.
        /// </summary>
        protected override bool SupportsSearchingCore
        {
            get { return true; }
        }

        /// <summary>
        /// Finds a value within the sorted collection.
        /// </summary>
        /// <param name="propertyDesc">The <see cref="PropertyDescriptor"/> used for finding the value.</param>
        /// <param name="value2Find">The value to find.</param>
        /// <returns>The index of the item whose <see cref="PropertyDescriptor"/> value equals the found value.</returns>
        protected override int FindCore(PropertyDescriptor propertyDesc, object value2Find)
        {
            if (Items is List<T> && propertyDesc.PropertyType == value2Find.GetInstanceType())
            {
                var item = Find((List<T>) Items, propertyDesc, value2Find);

                if (item != null)
                {
                    return IndexOf(item);
                }
            }

            return -1;
        }

        /// <summary>
        /// This is a linear scan in list order that ignores any sort. It returns the first item
        /// whose property value Equals the searched value.
        /// </summary>
        private T Find(IEnumerable<T> items, PropertyDescriptor prop, object value2Find)
        {
            foreach (var item in items)
            {
                var cmp = prop.GetValue(item) as IComparable;

                if (cmp != null && cmp.Equals(value2Find))
                {
                    return item;
                }
            }

            return default(T);
        }

        /// <summary>
        /// Sorts the entire list by the given direction.
        /// </summary>
        /// <param name="sortDirection">The desired direction.</param>
        public virtual void Sort(ListSortDirection sortDirection)
        {
            // This sort uses T's own CompareTo, not a property. The chosen direction is stored,
            // but SortProperty keeps whatever the last ApplySortCore set.
            m_ListSortDirection = sortDirection;

            if (Items is List<T>)
            {
                ((List<T>) Items).Sort();

                // Descending is the reversed ascending result. List.Sort is not stable, so equal
                // items may come out in any order.
                if (sortDirection == ListSortDirection.Descending)
                {
                    ((List<T>) Items).Reverse();
                }

                m_IsSorted = true;
            }
            else
            {
                m_IsSorted = false;
            }

            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        /// <summary>
        /// Adds a new created object. This doesn't work if the list is filtered.
        /// </summary>
        /// <returns>The newly created object.</returns>
        protected override object AddNewCore()
        {
            if (m_Filtered)
            {
                throw new ApplicationException(Resources.AddNewCoreFailed);
            }

            return base.AddNewCore();
        }

        /// <summary>
        /// Coordinates with the sort setting when event is fired for adding a new object.
        /// </summary>
        /// <param name="e">The event arguments</param>
        protected override void OnAddingNew(AddingNewEventArgs e)
        {
            base.OnAddingNew(e);
            // AddNew always clears the sorted flag, even before the new item is inserted.
            m_IsSorted = false;
        }

        /// <summary>
        /// Called when a new item was inserted.
        /// </summary>
        /// <param name="index">The index the items insertion was attempted at.</param>
        /// <param name="item">The item whose insertion was attempted.</param>
        protected override void InsertItem(int index, T item)
        {
            // InsertingItem fires for every insert that goes through this method, including the
            // re-adds done by UpdateFilter, RemoveFilter and MoveItemUp/MoveItemDown. If a handler
            // cancels, nothing is inserted and no ListChanged event is raised.
            var args = new InsertingItemEventArgs<T>(item);
            OnInsertingItem(args);

            if (!args.Cancel)
            {
                // While filtered, items inserted by callers also enter the saved full list, before
                // the item they are inserted in front of, so RemoveFilter keeps them.
                if (m_Filtered && RaiseListChangedEvents)
                {
                    m_OriginalList.Insert(index < Count ? m_OriginalList.IndexOf(this[index]) : m_OriginalList.Count, item);
                }

                base.InsertItem(index, item);
                m_IsSorted = false;
            }
        }

        /// <summary>
        /// Signals a pending insert operation.
        /// </summary>
        [field: NonSerialized]
        public event EventHandler<InsertingItemEventArgs<T>> InsertingItem;

        /// <summary>
        /// Fires the insertion event.
        /// </summary>
        /// <param name="e">The event arguments containing information about the object that is going to be inserted.
        /// </param>
        protected virtual void OnInsertingItem(InsertingItemEventArgs<T> e)
        {
            var handler = InsertingItem;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Removes an item from the collection.
        /// </summary>
        /// <param name="index">The index of the item to be removed.</param>
        protected override void RemoveItem(int index)
        {
            // The item is read before removal so RemovedItem can report it afterwards.
            var item = this[index];

            // RemovingItem and RemovedItem are skipped while RaiseListChangedEvents is false, so
            // filtering and moving by one position do not raise them. Clear does not go through
            // this method.
            if (RaiseListChangedEvents)
            {
                RaiseRemovingItemEvent();
            }

            // While filtered, items removed by callers also leave the saved full list, so
            // RemoveFilter does not bring them back.
            if (m_Filtered && RaiseListChangedEvents)
            {
                m_OriginalList.Remove(item);
            }

            base.RemoveItem(index);

            if (RaiseListChangedEvents)
            {
                FireRemovedItemEvent(item);
            }
        }

        /// <summary>
        /// Signals removal of an item from within this collection.
        /// </summary>
        [field: NonSerialized]
        public event EventHandler<RemovedItemEventArgs<T>> RemovedItem;

        internal void FireRemovedItemEvent(T removedItem)
        {
            var handler = RemovedItem;
            if (handler != null)
            {
                handler(this, new RemovedItemEventArgs<T>(removedItem));
            }
        }

        /// <summary>
        /// Applies sort settings based upon the given <see cref="ListSortDescriptionCollection">sorts</see>.
        /// </summary>
        /// <param name="sorts">The desired sort descriptions.</param>
        public void ApplySort(ListSortDescriptionCollection sorts)
        {
            // Only a single sort description is handled; any other count, including zero, throws.
            if (sorts.Count != 1)
            {
                throw new NotImplementedException(Resources.ApplySortFailed);
            }

            ApplySortCore(sorts[0].PropertyDescriptor, sorts[0].SortDirection);
        }

        /// <summary>
        /// The filter is split at the first "=", so the pattern may contain "=" itself: "Name=a=b"
        /// filters Name by the pattern "a=b".
        /// </summary>
        private const string FilterPropertyNameValueSeparator = "=";

        /// <summary>
        /// Gets/sets a filter that filters the collection down to the matching items.
        /// </summary>
        /// <value>The filter string in form of <c>PropertyName=RegexExpression</c>.</value>
        public string Filter
        {
            get { return m_Filter; }

            set
            {
                m_Filter = value;
                m_Filtered = true;
                UpdateFilter();
            }
        }

        /// <summary>
        /// Removes a currently applied filter and returns the unfiltered collection.
        /// </summary>
        public void RemoveFilter()
        {
            // Restoration uses the saved pre-filter order, so the sorted flag is cleared. Events
            // are on at this point, so Clear raises a Reset and each Add raises ItemAdded, unless
            // batch processing queues them.
            if (m_Filtered)
            {
                m_Filter = null;
                m_Filtered = false;
                m_IsSorted = false;

                Clear();

                foreach (var item in m_OriginalList)
                {
                    Add(item);
                }

                m_OriginalList.Clear();
            }
        }

        private void UpdateFilter()
        {
            RaiseListChangedEvents = false;

            // Preconditions: the filter is not null, it contains "=", the name before it is a
            // property of T, and every item's value for that property is non-null, because
            // ToString is called on it.
            var splitPos = m_Filter.IndexOf(FilterPropertyNameValueSeparator);

            var propName = m_Filter.Substring(0, splitPos).Trim();
            var regex = m_Filter.Substring(splitPos + 1, m_Filter.Length - splitPos - 1);

            var prop = TypeDescriptor.GetProperties(typeof (T))[propName];
            if (m_OriginalList == null)
            {
                m_OriginalList = new List<T>();
            }

            // The visible items are saved before Clear when no saved content exists yet; RemoveFilter
            // later restores this saved content, which adds and removes made while filtered keep up
            // to date.
            if (m_OriginalList.Count == 0)
            {
                m_OriginalList.AddRange(this);
            }

            Clear();

            // The match is unanchored: "Name=ab" keeps every item whose Name contains "ab"
            // anywhere.
            var reg = new Regex(regex);

            foreach (var elem in m_OriginalList)
            {
                var theValue = prop.GetValue(elem);

                if (reg.Match(theValue.ToString()).Success)
                {
                    Add(elem);
                }
            }

            RaiseListChangedEvents = true;
        }

        /// <summary>
        /// Gets the sort descriptions. (Not supported)
        /// </summary>
        public ListSortDescriptionCollection SortDescriptions
        {
            get { return null; }
        }

        /// <summary>
        /// Gets a value indicating whether advanced sorting is in place. (Not supported)
        /// </summary>
        public bool SupportsAdvancedSorting
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether the collection supports filtering.
        /// </summary>
        public bool SupportsFiltering
        {
            get { return true; }
        }

        /// <summary>
        /// Gets the index of the sorted item.
        /// </summary>
        /// <param name="item">The item to gather the index for.</param>
        /// <returns>The sorted index.</returns>
        /// <remarks>You can use this method when sorting the elements of the list, to improve performance. This way
        /// you will be able to sort the underlying raw <see cref="List{T}"/> while inserting the items, and then, 
        /// when complete, call the <see cref="BindingList{T}.ResetBindings"/> method to re-initialize the 
        /// list with the sorted items without losing selection.</remarks>
        public int GetSortedIndex(T item)
        {
            // This returns the position the item takes in ascending order among the other items.
            // Each entry that is the same reference as item is skipped and counted, so the result
            // is as if item were not in the list. Example: for [2, item(4), 6], 2 is skipped
            // because it is smaller, item itself is counted (offset 1), and 6 ≥ 4 returns 2 - 1 =
            // 1.
            var itemsOffset = 0;
            
            for (var i = 0; i < Items.Count; i++)
            {
                if (!ReferenceEquals(Items[i], item))
                {
                    if (Items[i].CompareTo(item) >= 0)
                        return i - itemsOffset;
                }
                else
                {
                    ++itemsOffset;
                }
            }

            // When no other element compares greater or equal, this returns the number of other
            // items, so the item goes at the end.
            return Count - itemsOffset;
        }

        /// <summary>
        /// Signals removal of an item.
        /// </summary>
        [field: NonSerialized]
        public event EventHandler RemovingItem;

        private void RaiseRemovingItemEvent()
        {
            var handler = RemovingItem;
            if (handler != null)
            {
                handler(this, new EventArgs());
            }
        }

        /// <summary>
        /// Moves an item in the list one position up.
        /// </summary>
        /// <param name="item">The item to move.</param>
        public void MoveItemUp(T item)
        {
            // IndexOf uses Equals, so the first item equal to the given one is the one moved.
            var indexOfItem = IndexOf(item);

            if (indexOfItem == -1)
            {
                throw new ArgumentException("List does not contain the item to move.");
            }

            if (indexOfItem > 0)
            {
                // Events are off for the remove/insert pair so listeners get one ItemMoved event
                // (new index, old index) instead of a delete and an add.
                RaiseListChangedEvents = false;
                RemoveAt(indexOfItem);
                Insert(indexOfItem - 1, item);
                RaiseListChangedEvents = true;
                OnListChanged(new ListChangedEventArgs(ListChangedType.ItemMoved, indexOfItem - 1, indexOfItem));
            }
            else
            {
                // The first item cannot move up; this throws instead of doing nothing.
                throw new IndexOutOfRangeException(Resources.MoveItemUpFailed);
            }
        }

        /// <summary>
        /// Moves an item in the list one position down.
        /// </summary>
        /// <param name="item">The item to move.</param>
        public void MoveItemDown(T item)
        {   
            var indexOfItem = IndexOf(item);

            if (indexOfItem == -1)
            {
                throw new ArgumentException("List does not contain the item to move.");
            }

            if (indexOfItem < Count - 1)
            {
                RaiseListChangedEvents = false;
                RemoveAt(indexOfItem);
                Insert(indexOfItem + 1, item);
                RaiseListChangedEvents = true;
                OnListChanged(new ListChangedEventArgs(ListChangedType.ItemMoved, indexOfItem + 1, indexOfItem));
            }
            else
            {
                // The last item cannot move down; this throws instead of doing nothing.
                throw new IndexOutOfRangeException(Resources.MoveItemDownFailed);
            }
        }

        /// <summary>
        /// Moves an item in the list to the specified new position.
        /// </summary>
        /// <param name="newIndex">New position of item.</param>
        /// <param name="item">The item to move.</param>
        public void MoveTo(int newIndex, T item)
        {
            // This works on Items directly, bypassing InsertItem and RemoveItem, so no
            // InsertingItem, RemovingItem or RemovedItem event fires and no handler can cancel.
            // newIndex refers to the list after the item has been removed.
            int indexOfItem = Items.IndexOf(item);

            if (indexOfItem == -1)
            {
                throw new ArgumentException("List does not contain the item to move.");
            }

            RaiseListChangedEvents = false;
            Items.Remove(item);
            Items.Insert(newIndex, item);
            RaiseListChangedEvents = true;
            OnListChanged(new ListChangedEventArgs(ListChangedType.ItemMoved, newIndex, indexOfItem));
        }

        private List<ListChangedEventArgs> SuspendedEvents
        {
            // The queue is created on first use, so it exists even when the non-serialized field
            // is null.
            get { return m_SuspendedEvents ?? (m_SuspendedEvents = new List<ListChangedEventArgs>()); }
        }

        /// <summary>
        /// Allows for batch processing actions. While this is enabled, the collection won't raise any
        /// <see cref="BindingList{T}.ListChanged"/> events. Instead, the events are put together and will
        /// be raised at once when batch processing completes.
        /// </summary>
        public void StartBatchProcessing()
        {
            // Batching does not nest: any number of Start calls are ended by one
            // FinishBatchProcessing.
            m_BatchProcessingStarted = true;
        }

        /// <summary>
        /// Completes batch processing and raises all pending <see cref="BindingList{T}.ListChanged"/>
        /// events at once. You'll receive an <see cref="BatchProcessingListChangedEventArgs">appropriate
        /// event argument</see> instance.
        /// </summary>
        public void FinishBatchProcessing()
        {
            // The flag is cleared first so the combined event is not queued again.
            m_BatchProcessingStarted = false;

            try
            {
                // This calls the base method directly, skipping the queueing override. One
                // combined event is raised even when nothing was queued. ToArray gives the args a
                // snapshot that the Clear below cannot empty.
                base.OnListChanged(new BatchProcessingListChangedEventArgs(SuspendedEvents.ToArray()));
            }
            finally
            {
                // The queue is cleared in finally so a throwing handler cannot leave stale events
                // for the next batch.
                SuspendedEvents.Clear();
            }
        }

        /// <summary>
        /// Raises the <see cref="BindingList{T}.ListChanged"/> event.
        /// </summary>
        /// <param name="e">The event arguments affected to the event.</param>
        protected override void OnListChanged(ListChangedEventArgs e)
        {
            // Only events that reach this method are queued. BindingList does not call it while
            // RaiseListChangedEvents is false, but the move methods call it explicitly.
            if (m_BatchProcessingStarted)
            {
                SuspendedEvents.Add(e);
                return;
            }

            base.OnListChanged(e);
        }

        /// <summary>
        /// The interface exposes only the getter; the BindingList setter stays public on the class.
        /// </summary>
        bool ISortedBindingList<T>.RaiseListChangedEvents
        {
            get { return RaiseListChangedEvents; }
        }
    }
}
