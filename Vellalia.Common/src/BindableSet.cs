/*
 * Wraps an Iesi ISet for data binding and routes every add, remove, clear and replace through a
 * reentrancy guard that runs the owner's add or remove callback for each item. Each guarded
 * operation that gets past the guard drops the cached list snapshot and raises a single
 * ListChanged Reset, so bound views re-read the whole collection rather than getting per-item
 * events. Index-based members read positions from that snapshot, which is rebuilt from the set's
 * enumeration on the next read, while Count, Contains, CopyTo and enumeration go straight to the
 * set. The set must be assigned before any member that reads it is used. Owner code that changes
 * the collection from inside a callback must open an AllowModifications scope, because nested
 * calls are otherwise ignored.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Ixvivex.Core.Utilities.Collections;
using Iesi.Collections;
using ISet=Iesi.Collections.ISet;

namespace Vellalia.Common
{
    /// <summary>
    /// Set wrapper with the same binding and callback behaviour as BindableList. Index-based
    /// members work on ListAdapter, a list snapshot of the set.
    /// </summary>
    public class BindableSet<T> : IWrapper, IBindingList<T> where T : IBindable, new()
    {
        /// <summary>
        /// Signature of the parameterless actions that the second SafeAccess overload runs under
        /// the guard.
        /// </summary>
        protected delegate void Proc();

        #region Fields
        /// <summary>
        /// Runs for each item entering the set unless m_CallActions is false; may be null.
        /// </summary>
        private readonly Action<T> m_AddItemDelegate;
        private readonly Action<T> m_RemoveItemDelegate;
        /// <summary>
        /// True while a guarded operation runs; a SafeAccess call that finds it set returns at
        /// once, without its action, its callback or the Reset event.
        /// </summary>
        private bool m_IsInModificationOperation;
        private ListSortDirection m_SortDirection;
        private PropertyDescriptor m_SortProperty;
        /// <summary>
        /// Never assigned in this class, so IsSorted always reports false.
        /// </summary>
        private bool m_IsSorted;
        /// <summary>
        /// Null until assigned; members that read the set throw NullReferenceException before then.
        /// </summary>
        private ISet m_InnerSet;
        /// <summary>
        /// Null means the snapshot must be rebuilt; SafeAccess sets it back to null after each
        /// guarded operation.
        /// </summary>
        private List<T> m_ListAdapter;

        /// <summary>
        /// Only the protected constructor can change this; with Never, ShouldInitialize is true
        /// whatever IsInitialized returns.
        /// </summary>
        private readonly InitializeOnLazy m_LazyBehavior = InitializeOnLazy.Never;
        /// <summary>
        /// False only between reading AllowModifications and disposing the scope it returns; both
        /// callback helpers check it.
        /// </summary>
        private bool m_CallActions = true;

        /// <summary>
        /// Raised only with ListChangedType.Reset, from the finally blocks of SafeAccess;
        /// subscribers attach through IBindingList.ListChanged.
        /// </summary>
        protected event ListChangedEventHandler m_ListChanged;

        public ISet InnerSet
        {
            get => m_InnerSet;
            // Unlike IWrapper.Value, this setter accepts null and allows reassignment, and it
            // leaves any cached snapshot in place.
            set => m_InnerSet = value;
        }

        /// <summary>
        /// Built from the set's current contents and kept until the next change made through this
        /// class; changes made straight on InnerSet are not seen.
        /// </summary>
        public List<T> ListAdapter
        {
            get
            {
                // Example: a set holding a and b gives a two-element list in the set's enumeration
                // order; later reads return the same List instance until SafeAccess clears it, so
                // edits made to that list do not reach the set.
                if (m_ListAdapter == null)
                {
                    // Capacity is taken from the set's count so filling the list does not
                    // reallocate.
                    m_ListAdapter = new List<T>(InnerSet.Count);
                    foreach (T item in InnerSet)
                    {
                        m_ListAdapter.Add(item);
                    }
                }

                return m_ListAdapter;
            }
        }
        #endregion

        #region .ctor
        /// <summary>
        /// The only way to set m_LazyBehavior; the callbacks are stored as given.
        /// </summary>
        protected BindableSet(Action<T> add, Action<T> remove, InitializeOnLazy lazyBehavior)
        {
            m_AddItemDelegate = add;
            m_RemoveItemDelegate = remove;
            m_LazyBehavior = lazyBehavior;
        }

        /// <summary>
        /// Either callback may be null; the callback helpers then skip it.
        /// </summary>
        public BindableSet(Action<T> add, Action<T> remove)
        {
            m_AddItemDelegate = add;
            m_RemoveItemDelegate = remove;
        }
        #endregion

        #region IWrapper Members

        /// <summary>
        /// The wrapped set can be assigned only once and never to null.
        /// </summary>
        object IWrapper.Value
        {
            get => m_InnerSet;
            set
            {
                // A second assignment throws even when it passes the same set.
                if (m_InnerSet != null)
                {
                    throw new InvalidOperationException("Internal error: Cannot set internal list twice.");
                }
                if (value == null)
                {
                    throw new ArgumentNullException("InnerList");
                }

                // The cast throws InvalidCastException for a value that is not an ISet, after the
                // reassignment and null checks.
                m_InnerSet = (ISet)value;
                
            }
        }

        #endregion

        #region Protected and Private
        /// <summary>
        /// Each read must be disposed. Disposing gives m_IsInModificationOperation back the value
        /// it had before the read and turns the callbacks on again.
        /// </summary>
        protected IDisposable AllowModifications
        {
            get
            {
                // Captured so that a scope opened from inside a callback, while a guarded
                // operation runs, hands the guard back to that operation when disposed.
                bool wasInModificationOperation = m_IsInModificationOperation;
                // Clearing the flag lets owner code in the scope pass the SafeAccess guard even
                // when called from a callback.
                m_IsInModificationOperation = false;
                m_CallActions = false;
                // The returned object must be disposed, or the callbacks stay off for every later
                // change.
                return new DisposableAction
                (
                    delegate()
                    {
                        m_IsInModificationOperation = wasInModificationOperation;
                        m_CallActions = true;
                    }
                );
            }
        }
        /// <summary>
        /// Constant true, so ShouldInitialize holds for every lazy behaviour.
        /// </summary>
        protected bool IsInitialized => true;

        protected void Load()
        {
        }

        /// <summary>
        /// Copies the items first so the callbacks can change the set while the loop runs; the set
        /// itself is emptied before they run.
        /// </summary>
        private void DoClear()
        {
            // Runs inside SafeAccess(Proc), whose finally raises the Reset event, so no event is
            // raised here.
            T[] list = new T[InnerSet.Count];
            InnerSet.CopyTo(list, 0);
            // Emptied before the callbacks, so each callback already sees an empty set. Example:
            // clearing {a,b} empties the set, then calls the remove callback for a and for b.
            InnerSet.Clear();
            foreach (T item in list)
            {
                // Adds or removes made by the callback are ignored by the guard unless it opens an
                // AllowModifications scope.
                CallRemoveItemDelegate(item);
            }
        }
        /// <summary>
        /// Returns false and does nothing while another modification is running; the flag is reset
        /// in finally.
        /// </summary>
        protected bool SafeAccess(T item, Predicate<T> act, Action<T> notify)
        {
            // A nested call returns before the try, so the snapshot is kept and no Reset is raised
            // for it.
            if (m_IsInModificationOperation)
            {
                return false;
            }

            m_IsInModificationOperation = true;

            try
            {
                bool val = false;
                // True for Never and, because IsInitialized is constant true, for every other
                // behaviour too.
                if (ShouldInitialize)
                {
                    // Every act passed in this class returns true, so val stays false only when
                    // act is skipped.
                    val = act(item);
                }

                // The callback runs after the set has changed, so it sees the new contents.
                notify(item);
                return val;
            }
            finally
            {
                // Cleared before the Reset event so that handlers reacting to it can make guarded
                // changes of their own.
                m_IsInModificationOperation = false;
                // Dropping the snapshot makes the next index-based read rebuild it from the
                // changed set.
                m_ListAdapter = null;
                // Raised after every call that got past the guard, even when act or notify threw
                // and even when the set did not change.
                m_ListChanged?.Invoke(this, new ListChangedEventArgs(ListChangedType.Reset, -1));
            }
        }

        protected void SafeAccess(Proc action)
        {
            // A nested call is ignored with no snapshot reset and no event.
            if (m_IsInModificationOperation)
            {
                return;
            }

            m_IsInModificationOperation = true;

            try
            {
                action();
            }
            finally
            {
                m_IsInModificationOperation = false;
                m_ListAdapter = null;
                // As in the item overload: one Reset per completed or failed operation, none for
                // an ignored one.
                m_ListChanged?.Invoke(this, new ListChangedEventArgs(ListChangedType.Reset, -1));
            }
        }

        private bool ShouldInitialize => m_LazyBehavior == InitializeOnLazy.Never || IsInitialized;

        protected void CallRemoveItemDelegate(T item)
        {
            // Skipped while an AllowModifications scope is open or when no callback was given.
            if (m_CallActions && (m_RemoveItemDelegate != null))
            {
                m_RemoveItemDelegate(item);
            }
        }

        protected void CallAddItemDelegate(T item)
        {
            if (m_CallActions && (m_AddItemDelegate != null))
            {
                m_AddItemDelegate(item);
            }
        }

        /// <summary>
        /// Returns the item's existing ListIndex, which this class never sets. Adding an item the
        /// set already holds still calls the add callback.
        /// </summary>
        protected int AddCore(T item)
        {
            // The result of SafeAccess is discarded, so an add ignored by the guard is not
            // reported to the caller.
            SafeAccess(item,
                t =>
                {
                    InnerSet.Add(item);
                    return true;
                },
                CallAddItemDelegate);
            // IList.Add and the public Add hand this value back as the item's position.
            return item.ListIndex;
        }

        protected void ClearCore()
        {
            SafeAccess(DoClear);
        }

        private int GetCountCore()
        {
            return InnerSet.Count;
        }

        /// <summary>
        /// Short-circuits so that absent items cause no callback.
        /// </summary>
        private bool RemoveCoreWithCheck(T item)
        {
            // Returns false when the item is absent or another modification is running, and true
            // once it has been removed.
            return ContainsCore(item) && SafeAccess(item,
                t =>
                {
                    InnerSet.Remove(item);
                    return true;
                },
                CallRemoveItemDelegate);
        }

        /// <summary>
        /// Calls the remove callback even when the item is not in the set.
        /// </summary>
        private void RemoveCore(T item)
        {
            // Nested calls are ignored, so removing from inside a callback needs an
            // AllowModifications scope.
            SafeAccess(item,
                t =>
                {
                    InnerSet.Remove(item);
                    return true;
                },
                CallRemoveItemDelegate);
        }

        /// <summary>
        /// Removes the item found at the index from InnerSet.
        /// </summary>
        private void RemoveAtCore(int index)
        {
            // The index is resolved against the snapshot before the guard, so an out-of-range
            // index throws from List<T> before any callback runs. Example: with snapshot [a,b],
            // index 1 removes b and the rebuilt snapshot holds only a.
            SafeAccess(ListAdapter[index],
                t =>
                {
                    InnerSet.Remove(t);
                    return true;
                },
                CallRemoveItemDelegate);
        }

        /// <summary>
        /// Adds the item to InnerSet; the set has no order, so the index is not kept.
        /// </summary>
        private void InsertCore(int index, object value)
        {
            // The cast runs before the guard, so a value that is not a T throws
            // InvalidCastException with no callback; the index argument is not used.
            SafeAccess((T)value,
                t =>
                {
                    InnerSet.Add(t);
                    return true;
                },
                CallAddItemDelegate);
        }

        /// <summary>
        /// The item is created and added to the set.
        /// </summary>
        private object AddNewCore()
        {
            // Goes through AddCore, so the add callback runs and a Reset is raised for the new
            // item.
            T item = new T();
            AddCore(item);
            return item;
        }

        private void CancelNewCore(int itemIndex)
        {
            throw new NotImplementedException("The method or operation is not implemented.");
        }

        private void EndNewCore(int itemIndex)
        {
            throw new NotImplementedException("The method or operation is not implemented.");
        }

        private IEnumerator<T> GetEnumeratorCore()
        {
            // Enumerates the live set rather than ListAdapter and copies nothing.
            foreach (T obj in InnerSet)
            {
                yield return obj;
            }
        }

        private void AddIndexCore(PropertyDescriptor property)
        {
        }

        private void RemoveIndexCore(PropertyDescriptor property)
        {
        }

        private ListSortDirection GetSortDirectionCore()
        {
            return m_SortDirection;
        }

        private void ApplySortCore(PropertyDescriptor property, ListSortDirection direction)
        {
            // Both are stored before the throw, so SortDirection and SortProperty report the
            // requested values afterwards.
            m_SortDirection = direction;
            m_SortProperty = property;
            throw new NotImplementedException("The method or operation is not implemented.");
        }

        private void RemoveSortCore()
        {
        }

        private int FindCore(PropertyDescriptor property, object key)
        {
            throw new NotImplementedException("The method or operation is not implemented.");
        }

        private bool GetIsSortedCore()
        {
            return m_IsSorted;
        }

        private bool ContainsCore(object value)
        {
            // Reads the set directly and does not build the snapshot.
            return InnerSet.Contains(value);
        }

        /// <summary>
        /// Positions come from the ListAdapter snapshot, not from the set.
        /// </summary>
        private int IndexOfCore(object value)
        {
            // Builds the snapshot if needed; a value that is not a T throws InvalidCastException,
            // and an absent item gives -1.
            return ListAdapter.IndexOf((T)value);
        }

        /// <summary>
        /// Replaces the old item with the new one in InnerSet; both items are read before the guard, so a bad
        /// index throws before any callback.
        /// </summary>
        private void SetIndexedCore(int index, object value)
        {
            T newItem = (T)value;
            // Example: with snapshot [a,b], index 0 and value c, the remove callback runs for a,
            // the set becomes {b,c}, the add callback runs for c, then the snapshot is dropped and
            // Reset raised.
            T oldItem = ListAdapter[index];
            // A call made while another modification runs is ignored, leaving the set unchanged
            // and raising nothing.
            SafeAccess(delegate
                        {
                            // Called directly inside the Proc, so both callbacks still honour
                            // m_CallActions; the old item is still in the set when its callback
                            // runs.
                            CallRemoveItemDelegate(oldItem);
                            InnerSet.Remove(oldItem);
                            InnerSet.Add(newItem);
                            // Runs after the new item is in the set.
                            CallAddItemDelegate(newItem);
                        });
        }

        private T GetIndexedCore(int index)
        {
            // Throws ArgumentOutOfRangeException from List<T> for an index outside the snapshot.
            return ListAdapter[index];
        }

        private void CopyToCore(Array array, int index)
        {
            // Copies from the set, not the snapshot; a T[] from ICollection<T>.CopyTo is passed on
            // as an Array.
            InnerSet.CopyTo(array, index);
        }

        private object GetSyncRootCore()
        {
            throw new NotImplementedException("The method or operation is not implemented.");
        }

        private bool GetIsSynchronizedCore()
        {
            throw new NotImplementedException("The method or operation is not implemented.");
        }

        private bool GetAllowNewCore()
        {
            return true;
        }

        private bool GetAllowRemoveCore()
        {
            return true;
        }

        private bool GetAllowEditCore()
        {
            return true;
        }

        private bool GetSupportsChangeNotificationCore()
        {
            return true;
        }

        private bool GetSupportsSearchingCore()
        {
            return true;
        }

        private bool GetSupportsSortingCore()
        {
            return true;
        }

        private bool GetIsFixedSizeCore()
        {
            return false;
        }

        private bool GetIsReadOnlyCore()
        {
            return false;
        }

        private bool GetRaisesItemChangedEventsCore()
        {
            return true;
        }

        private PropertyDescriptor GetSortPropertyCore()
        {
            return m_SortProperty;
        }
        #endregion

        #region IBindingList interface
        void IBindingList.AddIndex(PropertyDescriptor property)
        {
            AddIndexCore(property);
        }

        object IBindingList.AddNew()
        {
            return AddNewCore();
        }

        bool IBindingList.AllowEdit => GetAllowEditCore();

        bool IBindingList.AllowNew => GetAllowNewCore();

        bool IBindingList.AllowRemove => GetAllowRemoveCore();

        void IBindingList.ApplySort(PropertyDescriptor property, ListSortDirection direction)
        {
            ApplySortCore(property, direction);
        }

        int IBindingList.Find(PropertyDescriptor property, object key)
        {
            return FindCore(property, key);
        }

        bool IBindingList.IsSorted => GetIsSortedCore();

        /// <summary>
        /// Handlers receive only Reset events from this class, never ItemAdded, ItemDeleted or
        /// ItemChanged.
        /// </summary>
        event ListChangedEventHandler IBindingList.ListChanged
        {
            add => m_ListChanged += value;
            remove => m_ListChanged -= value;
        }

        void IBindingList.RemoveIndex(PropertyDescriptor property)
        {
            RemoveIndexCore(property);
        }

        void IBindingList.RemoveSort()
        {
            RemoveSortCore();
        }

        ListSortDirection IBindingList.SortDirection => GetSortDirectionCore();

        PropertyDescriptor IBindingList.SortProperty => GetSortPropertyCore();

        bool IBindingList.SupportsChangeNotification => GetSupportsChangeNotificationCore();

        bool IBindingList.SupportsSearching => GetSupportsSearchingCore();

        bool IBindingList.SupportsSorting => GetSupportsSortingCore();
        #endregion

        #region IList Interface
        /// <summary>
        /// Returns the item's ListIndex, not a position in the snapshot.
        /// </summary>
        int IList.Add(object value)
        {
            return AddCore((T)value);
        }

        void IList.Clear()
        {
            ClearCore();
        }

        bool IList.Contains(object value)
        {
            return ContainsCore(value);
        }

        int IList.IndexOf(object value)
        {
            return IndexOfCore(value);
        }

        void IList.Insert(int index, object value)
        {
            InsertCore(index, value);
        }

        bool IList.IsFixedSize => GetIsFixedSizeCore();

        bool IList.IsReadOnly => GetIsReadOnlyCore();

        /// <summary>
        /// Uses RemoveCore, so the remove callback runs even for an absent item;
        /// ICollection&lt;T&gt;.Remove checks membership first.
        /// </summary>
        void IList.Remove(object value)
        {
            RemoveCore((T)value);
        }
        /// <summary>
        /// The index refers to the current ListAdapter snapshot.
        /// </summary>
        void IList.RemoveAt(int index)
        {
            RemoveAtCore(index);
        }

        object IList.this[int index]
        {
            get => GetIndexedCore(index);
            set => SetIndexedCore(index, value);
        }
        #endregion

        #region ICollection interface
        void ICollection.CopyTo(Array array, int index)
        {
            CopyToCore(array, index);
        }

        int ICollection.Count => GetCountCore();

        bool ICollection.IsSynchronized => GetIsSynchronizedCore();

        object ICollection.SyncRoot => GetSyncRootCore();
        #endregion

        #region IList<T> interface
        int IList<T>.IndexOf(T item)
        {
            return IndexOfCore(item);
        }

        void IList<T>.Insert(int index, T item)
        {
            InsertCore(index, item);
        }

        void IList<T>.RemoveAt(int index)
        {
            RemoveAtCore(index);
        }

        T IList<T>.this[int index]
        {
            get => GetIndexedCore(index);
            set => SetIndexedCore(index, value);
        }
        #endregion

        #region ICollection<T> Interface
        void ICollection<T>.Add(T item)
        {
            AddCore(item);
        }

        void ICollection<T>.Clear()
        {
            ClearCore();
        }

        bool ICollection<T>.Contains(T item)
        {
            return ContainsCore(item);
        }

        void ICollection<T>.CopyTo(T[] array, int arrayIndex)
        {
            CopyToCore(array, arrayIndex);
        }

        int ICollection<T>.Count => GetCountCore();

        bool ICollection<T>.IsReadOnly => GetIsReadOnlyCore();

        /// <summary>
        /// Returns false for an absent item and calls no callback for it.
        /// </summary>
        bool ICollection<T>.Remove(T item)
        {
            return RemoveCoreWithCheck(item);
        }
        #endregion

        #region IEnumerable<T> interface
        IEnumerator<T> IEnumerable<T>.GetEnumerator()
        {
            return GetEnumeratorCore();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumeratorCore();
        }
        #endregion

        #region ICancelAddNew Members
        void ICancelAddNew.CancelNew(int itemIndex)
        {
            CancelNewCore(itemIndex);
        }

        void ICancelAddNew.EndNew(int itemIndex)
        {
            EndNewCore(itemIndex);
        }
        #endregion

        #region IRaiseItemChangedEvents Interface
        bool IRaiseItemChangedEvents.RaisesItemChangedEvents => GetRaisesItemChangedEventsCore();
        #endregion

        #region PUBLICS BUT OBSOLETE
        /// <summary>
        /// Returns the item's ListIndex rather than a position in the set.
        /// </summary>
        public int Add(T item)
        {
            return AddCore(item);
        }

        public void Remove(T item)
        {
            // Same unchecked path as IList.Remove, so an absent item still reaches the remove
            // callback.
            RemoveCore(item);
        }
        #endregion
    }
}
