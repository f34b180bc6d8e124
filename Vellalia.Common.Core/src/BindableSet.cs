/*
 * Presents an ISet<T> through IBindingList and IList<T> so that list-based data binding can work
 * on a set. Each change goes through SafeAccess. SafeAccess blocks nested changes with a flag,
 * runs the set operation and the add or remove callback, then drops the cached ListAdapter
 * snapshot and raises one Reset ListChanged. Index-based members look positions up in that
 * snapshot, which follows the set's enumeration order. InnerSet must be given, through the
 * property or once through IWrapper.Value, before any member that reads it is called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

using Vellalia.Common.Core.Collections;

namespace Vellalia.Common.Core
{
    public class BindableSet<T> : IWrapper, IBindingList<T>
        where T : IBindable, new()
    {
        /// <summary>
        /// Callbacks that run after an item is added or removed through this class. Either may be
        /// null, and the call is then skipped.
        /// </summary>
        private readonly Action<T> m_AddItemDelegate;
        private readonly Action<T> m_RemoveItemDelegate;
        /// <summary>
        /// Reentrancy flag: while it is true, SafeAccess returns without acting, so a change made
        /// from inside an add or remove callback is dropped. ListChanged is raised after the flag
        /// is cleared, so its handlers can make changes.
        /// </summary>
        private bool m_IsInModificationOperation;
        /// <summary>
        /// ApplySortCore stores the direction and property, and the IBindingList getters read them
        /// back. m_IsSorted backs IsSorted.
        /// </summary>
        private ListSortDirection m_SortDirection;
        private PropertyDescriptor m_SortProperty;
        private bool m_IsSorted;
        private ISet<T> m_InnerSet;
        /// <summary>
        /// Built lazily from InnerSet and kept until the next change made through this class;
        /// changes made straight on InnerSet do not show up here.
        /// </summary>
        private List<T> m_ListAdapter;

        /// <summary>
        /// Event that is called when items are added to, or removed from the list.
        /// </summary> 
        protected event ListChangedEventHandler m_ListChanged;

        public ISet<T> InnerSet
        {
            get { return m_InnerSet; }
            set { m_InnerSet = value; }
        }
        /// <summary>
        /// Index-based members (indexer, IndexOf, RemoveAt) take positions from this snapshot list;
        /// changes go to the set.
        /// </summary>
        public List<T> ListAdapter
        {
            get
            {
                // The snapshot is rebuilt on the first read after each change, and its items keep
                // the set's enumeration order. For example, a set that enumerates b then a puts a
                // at index 1.
                if (m_ListAdapter == null)
                {
                    m_ListAdapter = new List<T>(InnerSet.Count);
                    foreach (T item in InnerSet)
                    {
                        m_ListAdapter.Add(item);
                    }
                }
                return m_ListAdapter;
            }
        }

        protected delegate void Proc();

        /// <summary>
        /// Lets derived classes choose the lazy behaviour. With any value but Never, act runs in
        /// SafeAccess only when IsInitialized holds.
        /// </summary>
        protected BindableSet(Action<T> add, Action<T> remove, InitializeOnLazy lazyBehavior)
        {
            m_AddItemDelegate = add;
            m_RemoveItemDelegate = remove;
            m_LazyBehavior = lazyBehavior;
        }

        /// <summary>
        /// m_LazyBehavior keeps its initializer Never here, so ShouldInitialize is true and
        /// SafeAccess runs the set operation.
        /// </summary>
        public BindableSet(Action<T> add, Action<T> remove)
        {
            m_AddItemDelegate = add;
            m_RemoveItemDelegate = remove;
        }

        object IWrapper.Value
        {
            get { return m_InnerSet; }
            set
            {
                // The set can be assigned here only once, and only to a non-null value. The cast
                // throws InvalidCastException when value is not an ISet<T>.
                if (m_InnerSet != null)
                {
                    throw new InvalidOperationException("Internal error: Cannot set internal list twice.");
                }
                if (value == null)
                {
                    throw new ArgumentNullException("InnerList");
                }
                m_InnerSet = (ISet<T>)value;
            }
        }

        /// <summary>
        /// Clears both the reentrancy flag and the delegate flag; when the returned object is
        /// disposed the reentrancy flag gets back its earlier value and the delegate flag is set
        /// to true. Use it in a using block so that delegates are suppressed only for that scope.
        /// </summary>
        protected IDisposable AllowModifications
        {
            get
            {
                // Saving the earlier value lets the dispose action put back the flag of an outer
                // SafeAccess. Code running inside a callback can then open this scope, make
                // changes, and leave the outer operation still guarded.
                bool wasInModificationOperation = m_IsInModificationOperation;
                m_IsInModificationOperation = false;
                m_CallActions = false;
                return new DisposableAction(() => { m_IsInModificationOperation = wasInModificationOperation; m_CallActions = true; });

            }
        }

        /// <summary>
        /// Field initializers run before constructor bodies, so the assignment in the protected
        /// constructor replaces this default.
        /// </summary>
        private readonly InitializeOnLazy m_LazyBehavior = InitializeOnLazy.Never;

        protected bool IsInitialized
        {
            get { return true; }
        }

        protected void Load()
        {
        }

        /// <summary>
        /// Copies the set into an array first, so the remove delegates can change the set without
        /// breaking the enumeration. InnerSet is emptied before the delegates run.
        /// </summary>
        private void DoClear()
        {
            T[] buffer = new T[InnerSet.Count];
            InnerSet.CopyTo(buffer, 0);
            InnerSet.Clear();
            // While m_CallActions is false, the items are removed without any callback.
            foreach (T item in buffer)
            {
                this.CallRemoveItemDelegate(item);
            }
        }

        /// <summary>
        /// Runs one guarded change: act performs the set operation and gives the result, and notify
        /// calls the callback. When another change is in progress, it returns false without running
        /// either. Otherwise it returns act's result. If ShouldInitialize is false, act is skipped
        /// and false is returned, but notify still runs.
        /// </summary>
        protected bool SafeAccess(T item, Predicate<T> act, Action<T> notify)
        {
            if (m_IsInModificationOperation)
            {
                return false;
            }
            m_IsInModificationOperation = true;
            try
            {
                bool retval = false;
                if (this.ShouldInitialize)
                {
                    retval = act(item);
                }
                notify(item);
                return retval;
            }
            finally
            {
                // Done in finally so that the flag is cleared, the snapshot is dropped and Reset
                // is raised even when act or a callback throws; the exception still propagates.
                // Reset with index -1 makes binders reread the whole list.
                m_IsInModificationOperation = false;
                m_ListAdapter = null;
                m_ListChanged?.Invoke(this, new ListChangedEventArgs(ListChangedType.Reset, -1));
            }
        }

        /// <summary>
        /// Same guard, cleanup and Reset event as the other overload, for changes that call the
        /// callbacks themselves and return nothing. A nested call is ignored without any effect.
        /// </summary>
        protected void SafeAccess(Proc action)
        {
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
                m_ListChanged?.Invoke(this, new ListChangedEventArgs(ListChangedType.Reset, -1));
            }
        }

        private bool ShouldInitialize
        {
            get { return m_LazyBehavior == InitializeOnLazy.Never || IsInitialized; }
        }

        /// <summary>
        /// Set to false for the scope of AllowModifications. Both Call methods check it before
        /// their null check.
        /// </summary>
        private bool m_CallActions = true;

        protected void CallRemoveItemDelegate(T item)
        {
            if (m_CallActions)
            {
                if (m_RemoveItemDelegate != null)
                {
                    m_RemoveItemDelegate(item);
                }
            }
        }

        protected void CallAddItemDelegate(T item)
        {
            if (m_CallActions)
            {
                if (m_AddItemDelegate != null)
                {
                    m_AddItemDelegate(item);
                }
            }
        }

        /// <summary>
        /// The lambda returns true whether or not InnerSet.Add finds the item already present, so
        /// the add callback runs in both cases. The result is the item's own ListIndex, not a
        /// position in the set or in ListAdapter.
        /// </summary>
        protected int AddCore(T item)
        {
            SafeAccess(item, t =>
                             {
                                 InnerSet.Add(item);
                                 return true;
                             }, CallAddItemDelegate);
            return item.ListIndex;
        }

        protected void ClearCore()
        {
            this.SafeAccess(this.DoClear);
        }

        private int GetCountCore()
        {
            return InnerSet.Count;
        }

        /// <summary>
        /// Membership is checked first. For an absent item nothing changes, no callback runs, no
        /// event is raised and false is returned. ICollection&lt;T&gt;.Remove uses this path.
        /// </summary>
        private bool RemoveCoreWithCheck(T item)
        {
            return ContainsCore(item) && this.SafeAccess(item, t =>
                                             {
                                                 InnerSet.Remove(item);
                                                 return true;
                                             }, CallRemoveItemDelegate);
        }

        /// <summary>
        /// This path does not test membership, so the remove callback and the Reset event occur
        /// even for an item not in the set. IList.Remove and the public Remove use it.
        /// </summary>
        private void RemoveCore(T item)
        {
            this.SafeAccess(item, t =>
                             {
                                 InnerSet.Remove(item);
                                 return true;
                             }, CallRemoveItemDelegate);
        }

        private void RemoveAtCore(int index)
        {
            // The item is taken from the snapshot before the change, so the index refers to the
            // order callers last saw. An index outside 0..Count-1 makes the List<T> indexer throw
            // ArgumentOutOfRangeException before anything changes.
            this.SafeAccess(ListAdapter[index], t =>
                                          {
                                              InnerSet.Remove(t);
                                              return true;
                                          }, CallRemoveItemDelegate);
        }

        private void InsertCore(int index, object value)
        {
            // Adds the item to InnerSet; the set has no order, so the index is not kept.
            this.SafeAccess((T)value, t =>
                                          {
                                              InnerSet.Add(t);
                                              return true;
                                          }, CallAddItemDelegate);
        }

        private object AddNewCore()
        {
            // Created through the new() constraint, added through AddCore with its callback and
            // Reset event, and returned as object for IBindingList.AddNew.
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
            // Enumerates InnerSet lazily rather than the snapshot, so its order matches
            // ListAdapter only until the next change rebuilds the snapshot.
            foreach (T item in InnerSet)
            {
                yield return item;
            }
            yield break;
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
            return InnerSet.Contains((T)value);
        }

        private int IndexOfCore(object value)
        {
            // Gives the position in the current snapshot, or -1 when the item is absent. The same
            // item can get a different index after the next change, since the snapshot is rebuilt.
            return ListAdapter.IndexOf((T)value);
        }

        private void SetIndexedCore(int index, object value)
        {
            T newItem = (T)value;
            // Read from the snapshot before SafeAccess runs, so a bad index throws before anything
            // is removed.
            T oldItem = ListAdapter[index];

            // The old item's remove delegate runs before it is replaced in InnerSet, and the new
            // item's add delegate runs after.
            SafeAccess(() =>
            {
                CallRemoveItemDelegate(oldItem);
                InnerSet.Remove(oldItem);
                InnerSet.Add(newItem);
                CallAddItemDelegate(newItem);
            });
        }

        private T GetIndexedCore(int index)
        {
            return ListAdapter[index];
        }

        private void CopyToCore(Array array, int index)
        {
            // Throws InvalidCastException unless array can be cast to T[].
            InnerSet.CopyTo((T[])array, index);
        }

        private object GetSyncRootCore()
        {
            throw new NotImplementedException("The method or operation is not implemented.");
        }

        private bool GetIsSynchronizedCore()
        {
            throw new NotImplementedException("The method or operation is not implemented.");
        }

        /// <summary>
        /// The capability flags below are constant answers to binders and do not depend on the
        /// state of the set.
        /// </summary>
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

        /// <summary>
        /// The explicit interface members from here on only forward to the Core methods, so changes
        /// in behaviour belong in those methods.
        /// </summary>
        void IBindingList.AddIndex(PropertyDescriptor property)
        {
            AddIndexCore(property);
        }

        object IBindingList.AddNew()
        {
            return AddNewCore();
        }

        bool IBindingList.AllowEdit
        {
            get { return GetAllowEditCore(); }
        }

        bool IBindingList.AllowNew
        {
            get { return GetAllowNewCore(); }
        }

        bool IBindingList.AllowRemove
        {
            get { return GetAllowRemoveCore(); }
        }

        void IBindingList.ApplySort(PropertyDescriptor property, ListSortDirection direction)
        {
            ApplySortCore(property, direction);
        }

        int IBindingList.Find(PropertyDescriptor property, object key)
        {
            return FindCore(property, key);
        }

        bool IBindingList.IsSorted
        {
            get { return GetIsSortedCore(); }
        }

        event ListChangedEventHandler IBindingList.ListChanged
        {
            // Subscriptions made through IBindingList go to m_ListChanged, which SafeAccess raises
            // as Reset after each change.
            add { m_ListChanged += value; }
            remove { m_ListChanged -= value; }
        }

        void IBindingList.RemoveIndex(PropertyDescriptor property)
        {
            RemoveIndexCore(property);
        }

        void IBindingList.RemoveSort()
        {
            RemoveSortCore();
        }

        ListSortDirection IBindingList.SortDirection
        {
            get { return GetSortDirectionCore(); }
        }

        PropertyDescriptor IBindingList.SortProperty
        {
            get { return GetSortPropertyCore(); }
        }

        bool IBindingList.SupportsChangeNotification
        {
            get { return GetSupportsChangeNotificationCore(); }
        }

        bool IBindingList.SupportsSearching
        {
            get { return GetSupportsSearchingCore(); }
        }

        bool IBindingList.SupportsSorting
        {
            get { return GetSupportsSortingCore(); }
        }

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

        bool IList.IsFixedSize
        {
            get { return GetIsFixedSizeCore(); }
        }

        bool IList.IsReadOnly
        {
            get { return GetIsReadOnlyCore(); }
        }

        void IList.Remove(object value)
        {
            RemoveCore((T)value);
        }

        void IList.RemoveAt(int index)
        {
            RemoveAtCore(index);
        }

        object IList.this[int index]
        {
            get { return GetIndexedCore(index); }
            set { SetIndexedCore(index, value); }
        }

        void ICollection.CopyTo(Array array, int index)
        {
            CopyToCore(array, index);
        }

        int ICollection.Count
        {
            get { return GetCountCore(); }
        }

        bool ICollection.IsSynchronized
        {
            get { return GetIsSynchronizedCore(); }
        }

        object ICollection.SyncRoot
        {
            get { return GetSyncRootCore(); }
        }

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
            get { return GetIndexedCore(index); }
            set { SetIndexedCore(index, value); }
        }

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
            InnerSet.CopyTo(array, arrayIndex);
            CopyToCore(array, arrayIndex);
        }

        int ICollection<T>.Count
        {
            get { return GetCountCore(); }
        }

        bool ICollection<T>.IsReadOnly
        {
            get { return GetIsReadOnlyCore(); }
        }

        bool ICollection<T>.Remove(T item)
        {
            return RemoveCoreWithCheck(item);
        }

        IEnumerator<T> IEnumerable<T>.GetEnumerator()
        {
            return GetEnumeratorCore();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumeratorCore();
        }

        void ICancelAddNew.CancelNew(int itemIndex)
        {
            CancelNewCore(itemIndex);
        }

        void ICancelAddNew.EndNew(int itemIndex)
        {
            EndNewCore(itemIndex);
        }

        bool IRaiseItemChangedEvents.RaisesItemChangedEvents
        {
            get { return GetRaisesItemChangedEventsCore(); }
        }

        /// <summary>
        /// Same path as ICollection&lt;T&gt;.Add, but passes the item's ListIndex back to the
        /// caller.
        /// </summary>
        public int Add(T item)
        {
            return this.AddCore(item);
        }

        /// <summary>
        /// Unchecked removal path, the same one IList.Remove uses. ICollection&lt;T&gt;.Remove is
        /// the checked one.
        /// </summary>
        public void Remove(T item)
        {
            this.RemoveCore(item);
        }
    }
}
