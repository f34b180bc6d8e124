using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Text.RegularExpressions;
using Vellalia.Common.Properties;

namespace Vellalia.Common.Core.Collections
{
    [Serializable]
    public class SortedBindingList<T> : BindingList<T>, ISortedBindingList<T>, IBindingListView
        where T : IComparable
    {
        /// <summary>
        /// Not serialized, so after deserialization this is null until UpdateFilter creates it
        /// again.
        /// </summary>
        [NonSerialized]
        private List<T> m_OriginalList = new List<T>();

        [NonSerialized]
        private PropertyDescriptor m_PropertyDescriptor;

        [NonSerialized]
        protected ListSortDirection m_ListSortDirection;

        [NonSerialized]
        private bool m_IsSorted;

        [NonSerialized]
        private string m_Filter;

        [NonSerialized] private bool m_Filtered;

        [NonSerialized]
        private bool m_BatchProcessingStarted;

        /// <summary>
        /// Created on first use by SuspendedEvents, which also covers instances restored by
        /// deserialization.
        /// </summary>
        [NonSerialized]
        private List<ListChangedEventArgs> m_SuspendedEvents;

        /// <summary>
        /// Constructor, uses default list, and allows list changed events. 
        /// </summary>
        public SortedBindingList ()
        {
            RaiseListChangedEvents = true;
        }

        /// <summary>
        /// Constructor, uses provided list as source, and allows list changed events. 
        /// </summary>
        /// <param name="list">Source list</param>
        public SortedBindingList (IList<T> list) : base (list)
        {
            RaiseListChangedEvents = true;
        }

        #region Sorting

        /// <summary>
        /// Return true. 
        /// </summary>
        protected override bool SupportsSortingCore
        {
            get { return true; }
        }

        /// <summary>
        /// Return whether the list is currently sorted.
        /// </summary>
        protected override bool IsSortedCore
        {
            get { return m_IsSorted; }
        }

        /// <summary>
        /// Remove the sorting.  
        /// </summary>
        protected override void RemoveSortCore ()
        {
            m_IsSorted = false;
        }

        /// <summary>
        /// Sort the list using the given property and sort direction. 
        /// </summary>
        /// <param name="prop">Property descriptor of the property to sort the list by</param>
        /// <param name="direction">Sorting direction</param>
        protected override void ApplySortCore (PropertyDescriptor prop, ListSortDirection direction)
        {
            // Kept even when the sort is not applied, so SortPropertyCore and SortDirectionCore
            // report the last request.
            m_PropertyDescriptor = prop;
            m_ListSortDirection = direction;

            // assumes the list is a List<> - could be adapted to work if it implements ISortable
            // or use a more generic means of sorting
            if (this.Items is List<T>)
            {
                // Sorts in place by the given property, so items are rearranged in the list itself
                // and a Reset follows.
                PropertyComparer<T> pc = new PropertyComparer<T>(prop, direction);
                (this.Items as List<T>).Sort(pc);
                m_IsSorted = true;
            }
            else
            {
                m_IsSorted = false;
            }

            // Reset is raised even when the sort is not applied, so bound views always refresh.
            this.OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        /// <summary>
        /// Get the property descriptor currently being used for sorting
        /// </summary>
        protected override PropertyDescriptor SortPropertyCore
        {
            get { return m_PropertyDescriptor; }
        }

        /// <summary>
        /// Get the sort direction currently being used by the list.
        /// </summary>
        protected override ListSortDirection SortDirectionCore
        {
            get { return m_ListSortDirection; }
        }
        #endregion

        #region Searching

        /// <summary>
        /// Return true
        /// </summary>
        protected override bool SupportsSearchingCore
        {
            get { return true; }
        }

        /// <summary>
        /// Locate the first object in the list with the given value in the given property.
        /// Only exact matches are found using this base implementation. 
        /// </summary>
        /// <param name="propertyDesc">The property to search on</param>
        /// <param name="value2Find">The value to search for</param>
        /// <returns>The index of the first object that has an exact match in the property
        /// value, or -1 if no match was found.</returns>
        protected override int FindCore(PropertyDescriptor propertyDesc, object value2Find)
        {
            // Only searches when the value's type is exactly the property type, so a boxed int
            // never matches a long property.
            if (this.Items is List<T> && propertyDesc.PropertyType == value2Find.GetInstanceType())
            {
                List<T> items = this.Items as List<T>;
                T item = Find(items, propertyDesc, value2Find);
                // For value types, default(T) is never null, so a miss is also passed to IndexOf.
                if (item != null)
                {
                    return IndexOf(item);
                }
            }
            return -1;
        }

        private T Find(IEnumerable<T> items, PropertyDescriptor prop, object value2Find)
        {
            foreach (T item in items)
            {
                IComparable currentValue = prop.GetValue(item) as IComparable; 
                // Values that are not IComparable are skipped even if they are equal.
                if (currentValue != null && currentValue.Equals(value2Find))
                    return item;
            }
            return default(T);
        }

        /// <summary>
        /// Sort the list
        /// </summary>
        public virtual void Sort(ListSortDirection sortDirection)
        {
            // Uses T's own CompareTo and leaves the property descriptor unchanged.
            m_ListSortDirection = sortDirection;

            // assumes the list is a List<> - could be adapted to work if it implements ISortable
            // or use a more generic means of sorting
            if (this.Items is List<T>)
            {
                (this.Items as List<T>).Sort();
                if (sortDirection == ListSortDirection.Descending)
                    (this.Items as List<T>).Reverse();
                m_IsSorted = true;
            }
            else
            {
                m_IsSorted = false;
            }

            this.OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }
        #endregion

        #region Adding Items
        protected override object AddNewCore()
        {
            // New rows are refused while filtered.
            if (m_Filtered)
                throw new ApplicationException(Resources.AddNewCoreFailed);

            return base.AddNewCore();
        }

        /// <summary>
        /// Allows the addition of new items.  Cancels any previous sorting. 
        /// </summary>
        /// <param name="e">Event arguments for the event being raised</param>
        protected override void OnAddingNew(AddingNewEventArgs e)
        {
            base.OnAddingNew(e);
            // Any addition may break the order, so the list stops claiming to be sorted.
            m_IsSorted = false;
        }

        protected override void InsertItem(int index, T item)
        {
            InsertingItemEventArgs<T> args = new InsertingItemEventArgs<T>(item);
            OnInsertingItem(args);

            // A handler that sets Cancel drops the item silently, and no ListChanged is raised.
            if (args.Cancel)
                return;

            // While filtered, items inserted by callers also enter the saved full list, before the
            // item they are inserted in front of, so RemoveFilter keeps them.
            if (m_Filtered && RaiseListChangedEvents)
                m_OriginalList.Insert(index < Count ? m_OriginalList.IndexOf(this[index]) : m_OriginalList.Count, item);

            base.InsertItem(index, item);
            m_IsSorted = false;
        }

        /// <summary>
        /// Occurs when an item is about to be inserted into the collection. 
        /// </summary>
        public event EventHandler<InsertingItemEventArgs<T>> InsertingItem;

        /// <summary>
        /// Raises the <see cref="InsertingItem"/> event.
        /// </summary> 
        protected virtual void OnInsertingItem(InsertingItemEventArgs<T> e)
        {
            InsertingItem?.Invoke(this, e);
        }
        #endregion

        #region Removing Items
        protected override void RemoveItem(int index)
        {
            // Read before removal so the item can still be passed to RemovedItem afterwards.
            T removedItem = this[index];

            // Removal events follow RaiseListChangedEvents, so removals made during filtering or
            // moves stay silent.
            if (RaiseListChangedEvents)
                RaiseRemovingItemEvent();

            // While filtered, items removed by callers also leave the saved full list, so
            // RemoveFilter does not bring them back.
            if (m_Filtered && RaiseListChangedEvents)
                m_OriginalList.Remove(removedItem);

            base.RemoveItem(index);

            if (!RaiseListChangedEvents)
                return;

            FireRemovedItemEvent(removedItem);

        }

        /// <summary>
        /// Occurs after an item has been removed from the collection. 
        /// </summary>
        public event EventHandler<RemovedItemEventArgs<T>> RemovedItem;

        internal void FireRemovedItemEvent(T removedItem)
        {
            RemovedItem?.Invoke(this, new RemovedItemEventArgs<T>(removedItem));
        }

        #endregion

        public void ApplySort(ListSortDescriptionCollection sorts)
        {
            // Only a single sort column is supported; zero or several descriptions throw.
            if (sorts.Count != 1)
                throw new NotImplementedException(Resources.ApplySortFailed);

            ApplySortCore(sorts[0].PropertyDescriptor, sorts[0].SortDirection);
        }

        #region Filtering

        public string Filter
        {
            get { return m_Filter; }
            set
            {
                // Mono's BindingSource sets a null filter on every list it binds.
                if (value == null) { RemoveFilter(); return; }
                m_Filter = value;
                // Set before UpdateFilter, so a filter that throws still leaves the list marked as
                // filtered.
                m_Filtered = true;
                UpdateFilter();
            }
        }

        public void RemoveFilter()
        {
            // Without an active filter there is no saved list to restore, so nothing changes.
            if (!m_Filtered)
                return;

            m_Filter = null;
            m_Filtered = false;
            m_IsSorted = false;
            // Clear and the Adds below raise events, because RaiseListChangedEvents is true again
            // after filtering.
            Clear();

            foreach (var o in m_OriginalList)
            {
                this.Add(o);
            }

            m_OriginalList.Clear();
        }


        /// <summary>
        /// Filter syntax is "Property=regex", for example "Name=^A" keeps items whose Name starts
        /// with A. A missing "=" makes IndexOf return -1 and Substring throw.
        /// </summary>
        private void UpdateFilter()
        {
            // Suppresses the clear-and-refill events, but no Reset is raised when filtering ends.
            RaiseListChangedEvents = false;

            int eqPos = m_Filter.IndexOf("=");
            string prop = m_Filter.Substring(0, eqPos).Trim();
            string relation = m_Filter.Substring(eqPos + 1, m_Filter.Length - eqPos - 1);

            // An unknown property name gives a null descriptor and GetValue throws.
            PropertyDescriptor propDesc = TypeDescriptor.GetProperties(typeof(T))[prop];

            // The visible items are saved only when nothing is saved yet, so setting Filter twice
            // keeps the first saved content.
            if (m_OriginalList == null)
                m_OriginalList = new List<T>();
            if (m_OriginalList.Count == 0)
                m_OriginalList.AddRange(this);
            Clear();

            Regex re = new Regex(relation);
            foreach (T o in m_OriginalList)
            {
                object propValue = propDesc.GetValue(o);
                // A null property value throws here.
                if (re.Match(propValue.ToString()).Success)
                    this.Add(o);
            }

            RaiseListChangedEvents = true;
        }

        public ListSortDescriptionCollection SortDescriptions
        {
            get { return null; }
        }

        public bool SupportsAdvancedSorting
        {
            get { return false; }
        }

        public bool SupportsFiltering
        {
            get { return true; }
        }

        #endregion

        #region Additional methods

        public int GetSortedIndex(T item)
        {
            // Counts occurrences of the item itself, so its current position does not shift the
            // result. For example, with [1, 5, 3, 7] and item 5, the scan stops at 7 at i 3 and
            // returns 3 - 1 = 2.
            int row = 0;
            for (int i = 0; i < Items.Count; i++)
            {
                // Compared by reference, so equal but distinct items still count as others.
                if ((object)Items[i] != (object)item)
                {
                    if (Items[i].CompareTo(item) >= 0)
                    {
                        return i - row;
                    }
                }
                else
                    row++;
            }

            // No larger element was found, so the item belongs at the end.
            return Count - row;
        }

        public event EventHandler RemovingItem;

        private void RaiseRemovingItemEvent()
        {
            RemovingItem?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Moves the item in the list up one position.
        /// </summary>
        /// <param name="item">The element to move.</param>
        public void MoveItemUp(T item)
        {
            int index = IndexOf(item);
            if (index == -1)
                throw new ArgumentException("List does not contain the item to move.");
            // The first item cannot move up; after the -1 check this fires only at index 0.
            if (index <= 0)
                throw new IndexOutOfRangeException(Resources.MoveItemUpFailed);

            // Suppressed so the remove and insert appear as a single ItemMoved event.
            RaiseListChangedEvents = false;
            RemoveAt(index);
            Insert(index - 1, item);
            RaiseListChangedEvents = true;
            this.OnListChanged(new ListChangedEventArgs(ListChangedType.ItemMoved, index - 1, index));
        }

        /// <summary>
        /// Moves the item in the list down one position.
        /// </summary>
        /// <param name="item">The element to move.</param>
        public void MoveItemDown(T item)
        {
            int index = IndexOf(item);
            if (index == -1)
                throw new ArgumentException("List does not contain the item to move.");
            // The last item cannot move down.
            if (index >= Count - 1)
                throw new IndexOutOfRangeException(Resources.MoveItemDownFailed);

            RaiseListChangedEvents = false;
            RemoveAt(index);
            Insert(index + 1, item);
            RaiseListChangedEvents = true;
            // New index first, old index second, as ListChangedEventArgs expects.
            this.OnListChanged(new ListChangedEventArgs(ListChangedType.ItemMoved, index + 1, index));
        }

        public void MoveTo(int newIndex, T item)
        {
            int index = Items.IndexOf(item);
            if (index == -1)
                throw new ArgumentException("List does not contain the item to move."); 

            RaiseListChangedEvents = false;
            // Acts on Items directly, bypassing InsertItem and RemoveItem, so InsertingItem,
            // RemovingItem and RemovedItem are never raised and the sorted flag stays set.
            Items.Remove(item);
            // newIndex counts positions after the removal; an out-of-range value throws with the
            // item already removed.
            Items.Insert(newIndex, item);
            RaiseListChangedEvents = true;
            this.OnListChanged(new ListChangedEventArgs(ListChangedType.ItemMoved, newIndex, index));
        }

        #endregion

        #region Batch processing

        private List<ListChangedEventArgs> SuspendedEvents => m_SuspendedEvents ?? (m_SuspendedEvents = new List<ListChangedEventArgs>());

        public void StartBatchProcessing()
        {
            m_BatchProcessingStarted = true;
        }

        public void FinishBatchProcessing()
        {
            // Cleared first so the combined event goes out even if a handler throws; the queue is
            // emptied regardless.
            m_BatchProcessingStarted = false;
            try
            {
                // Calls base directly, because calling the override would queue the event again
                // while batching.
                base.OnListChanged(new BatchProcessingListChangedEventArgs(SuspendedEvents.ToArray()));
            }
            finally
            {
                SuspendedEvents.Clear();
            }
        }

        protected override void OnListChanged(ListChangedEventArgs e)
        {
            // While batching, events are queued instead of raised and are sent together by
            // FinishBatchProcessing.
            if (m_BatchProcessingStarted)
            {
                SuspendedEvents.Add(e);
                return;
            }

            base.OnListChanged(e);

        }

        #endregion

        #region non-interface code
        /// <summary>
        /// Explicit read-only view of the settable base property.
        /// </summary>
        bool ISortedBindingList<T>.RaiseListChangedEvents
        {
            get { return RaiseListChangedEvents; }
        }
        #endregion

    }
}
