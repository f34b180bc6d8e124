/*
 * Wraps an untyped inner IList as a typed, bindable list that raises ListChanged events and calls
 * optional add and remove callbacks as items enter and leave it. Each interface member forwards to
 * a private Core method, so IList, IList<T>, ICollection and IBindingList calls share one path.
 * Mutations run inside SafeAccess, whose m_IsInModificationOperation flag makes a mutation started
 * from within a callback return without effect, while ListChanged is raised after the flag is
 * cleared. The inner list comes from IWrapper.Value or the InnerList setter and has to be assigned
 * before any member that reads it. AllowModifications opens a scope in which nested mutations go
 * through but callbacks are skipped.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Ixvivex.Core.Utilities.Collections;

namespace Vellalia.Common
{
    /// <summary>
    /// The new() constraint lets AddNew build a default item, and IBindable supplies the ListIndex
    /// that adds, inserts and removals set on each item.
    /// </summary>
    public class BindableList<T> : IWrapper, IBindingList<T> where T : IBindable, new()
    {
        protected delegate void Proc();

        #region Fields

        /// <summary>
        /// Called with each item after it enters the inner list; it may be null, in which case
        /// adding skips the call.
        /// </summary>
        private readonly Action<T> m_AddItemDelegate;
        /// <summary>
        /// Called with each item after it leaves the inner list, including every item on Clear and
        /// the old item on replacement; it may be null.
        /// </summary>
        private readonly Action<T> m_RemoveItemDelegate;
        /// <summary>
        /// Set while SafeAccess runs its work; any SafeAccess call that finds it set returns at
        /// once, which keeps callbacks from starting a second mutation.
        /// </summary>
        private bool m_IsInModificationOperation;
        private ListSortDirection m_SortDirection;
        private PropertyDescriptor m_SortProperty;
        private bool m_IsSorted;

        /// <summary>
        /// With Never, ShouldInitialize is true whatever IsInitialized returns, so the public
        /// constructor always lets add and remove work run.
        /// </summary>
        private readonly InitializeOnLazy m_LazyBehavior = InitializeOnLazy.Never;
        /// <summary>
        /// Cleared only inside an AllowModifications scope; while it is false, CallAddItemDelegate
        /// and CallRemoveItemDelegate do nothing.
        /// </summary>
        private bool m_CallActions = true;

        /// <summary>
        /// Protected so subclasses can raise it; it is null when no handler is attached, which
        /// every raise site checks.
        /// </summary>
        protected event ListChangedEventHandler m_ListChanged;
        private IList m_InnerList;

        /// <summary>
        /// Unlike IWrapper.Value, this setter accepts null and a second assignment without any
        /// check.
        /// </summary>
        public IList InnerList
        {
            get => m_InnerList;
            set => m_InnerList = value;
        }
        #endregion

        #region .ctor
        protected BindableList(Action<T> add, Action<T> remove, InitializeOnLazy lazyBehavior)
        {
            m_AddItemDelegate = add;
            m_RemoveItemDelegate = remove;
            m_LazyBehavior = lazyBehavior;
        }

        public BindableList(Action<T> add, Action<T> remove)
        {
            m_AddItemDelegate = add;
            m_RemoveItemDelegate = remove;
        }
        #endregion

        #region IWrapper Members

        /// <summary>
        /// Lets the inner list be supplied once from outside: a second assignment or a null value
        /// throws, and a value that is not an IList fails the cast.
        /// </summary>
        object IWrapper.Value
        {
            get => m_InnerList;
            set
            {
                if (m_InnerList != null)
                {
                    throw new InvalidOperationException("Internal error: Cannot set internal list twice.");
                }
                if (value == null)
                {
                    throw new ArgumentNullException("InnerList");
                }
                m_InnerList = (IList)value;
            }
        }

        #endregion

        #region Protected and Private
        /// <summary>
        /// Each read opens a scope that suppresses callbacks and must be disposed. Disposing gives
        /// m_IsInModificationOperation back the value it had before the read and turns the
        /// callbacks on again.
        /// </summary>
        protected IDisposable AllowModifications
        {
            get
            {
                // Example: inside an add callback the flag is true; a using block over this
                // property clears it, so a nested Add passes SafeAccess, skips the add callback
                // and raises ItemAdded; SafeAccess then clears the flag, and Dispose sets it back
                // to true for the outer call.
                bool wasInModificationOperation = m_IsInModificationOperation;
                m_IsInModificationOperation = false;
                m_CallActions = false;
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
        protected bool IsInitialized => true;

        protected void Load()
        {
        }

        /// <summary>
        /// Copies the items first so the remove callbacks can change the inner list without
        /// breaking the loop. InnerList is emptied, the callbacks run and a Reset event is raised.
        /// </summary>
        private void DoClear()
        {
            T[] list = new T[InnerList.Count];
            InnerList.CopyTo(list, 0);
            InnerList.Clear();
            foreach (T item in list)
            {
                CallRemoveItemDelegate(item);
            }
            if (m_ListChanged != null)
            {
                // Reset with index -1 tells bound views to reread the whole list, and it is raised
                // once, after all remove callbacks have run.
                m_ListChanged(this, new ListChangedEventArgs(ListChangedType.Reset, -1));
            }
        }
        /// <summary>
        /// Runs act only when ShouldInitialize, but runs notify whether or not act ran; the result
        /// is act's value, or false when act was skipped or another mutation is in progress. The
        /// finally clears the flag even if act or a callback throws, so an exception does not leave
        /// later mutations blocked.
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
                bool val = false;
                if (ShouldInitialize)
                {
                    val = act(item);
                }

                notify(item);
                return val;
            }
            finally
            {
                m_IsInModificationOperation = false;
            }
        }

        /// <summary>
        /// The same guard without a result: a caller cannot tell whether action ran, which is why
        /// SetIndexedCore tracks its own flag.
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
            }
        }

        private bool ShouldInitialize => m_LazyBehavior == InitializeOnLazy.Never || IsInitialized;

        /// <summary>
        /// Skipped inside an AllowModifications scope or when no remove callback was given.
        /// </summary>
        protected void CallRemoveItemDelegate(T item)
        {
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
        /// The index is captured from inside the lambda because SafeAccess returns only a bool.
        /// Example: on an empty list Add(a) stores a at 0, calls the add callback, sets a.ListIndex
        /// to 0 and raises ItemAdded for 0; called from within a callback it changes nothing and
        /// returns -1.
        /// </summary>
        protected int AddCore(T item)
        {
            int index = -1;

            bool success = SafeAccess(item,
                t =>
                {
                    index = InnerList.Add(item);
                    return true;
                },
                CallAddItemDelegate);
            if (success)
            {
                System.Diagnostics.Trace.Assert(index >= 0, "Internal error: InnerList.Add did not return list index >= 0.");

                // Set after SafeAccess returns, so the add callback runs before the item's
                // ListIndex is updated.
                item.ListIndex = index;
                if (m_ListChanged != null)
                {
                    // Raised after the guard is cleared, so handlers, unlike callbacks, may change
                    // the list.
                    m_ListChanged(this, new ListChangedEventArgs(ListChangedType.ItemAdded, index, -1));
                }
                return index;
            }
            return -1;
        }

        /// <summary>
        /// When called while another mutation runs, this leaves the list as it was and raises no
        /// Reset.
        /// </summary>
        protected void ClearCore()
        {
            SafeAccess(DoClear);
        }

        private int GetCountCore()
        {
            return InnerList.Count;
        }

        /// <summary>
        /// Returns false only when the item is not found; once found it returns true whether or not
        /// RemoveAtCore goes on to remove it.
        /// </summary>
        private bool RemoveCoreWithCheck(T item)
        {
            int index = InnerList.IndexOf(item);
            if (index < 0)
            {
                return false;
            }
            RemoveAtCore(index);
            return true;
        }

        /// <summary>
        /// Drops the result, so IList.Remove and the public Remove ignore an item that is not in
        /// the list.
        /// </summary>
        private void RemoveCore(T item)
        {
            RemoveCoreWithCheck(item);
        }

        /// <summary>
        /// Reads the item before removal because the index no longer refers to it afterwards.
        /// ListIndex is reset and ItemDeleted is raised only when the item was removed.
        /// </summary>
        private void RemoveAtCore(int index)
        {
            T item = (T)InnerList[index];
            if (!SafeAccess((T)InnerList[index],
                t =>
                {
                    InnerList.RemoveAt(index);
                    return true;
                },
                CallRemoveItemDelegate))
            {
                return;
            }

            // Reached only when SafeAccess did the removal; the ItemDeleted event carries the old
            // index, which now refers to the following item or lies past the end.
            item.ListIndex = -1;
            if (m_ListChanged != null)
            {
                m_ListChanged(this, new ListChangedEventArgs(ListChangedType.ItemDeleted, index, -1));
            }
        }

        /// <summary>
        /// Like AddCore, this sets the inserted item's ListIndex and raises ItemAdded for it.
        /// </summary>
        private void InsertCore(int index, object value)
        {
            // The value is cast to T before the guard, so a value of another type throws
            // InvalidCastException and nothing changes; when called from within a callback,
            // nothing is inserted and no event is raised.
            bool success = SafeAccess((T)value,
                t =>
                {
                    InnerList.Insert(index, t);
                    return true;
                },
                CallAddItemDelegate);
            if (success)
            {
                ((T)value).ListIndex = index;
            }
            if (success && m_ListChanged != null)
            {
                m_ListChanged(this, new ListChangedEventArgs(ListChangedType.ItemAdded, index, -1));
            }
        }

        /// <summary>
        /// The new item is returned whether or not AddCore added it, so a call made inside a
        /// callback yields an item that is not in the list.
        /// </summary>
        private object AddNewCore()
        {
            T result = new T();
            AddCore(result);
            return result;
        }

        private void CancelNewCore(int itemIndex)
        {
            throw new NotImplementedException("The method or operation is not implemented.");
        }

        private void EndNewCore(int itemIndex)
        {
            throw new NotImplementedException("The method or operation is not implemented.");
        }

        /// <summary>
        /// Iteration is deferred until the first MoveNext and casts each inner element to T, so an
        /// element of another type throws only when it is reached.
        /// </summary>
        private IEnumerator<T> GetEnumeratorCore()
        {
            foreach (T obj in InnerList)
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
            // Holds whatever ApplySortCore stored, and Ascending (the enum's zero value) until
            // then.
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

        /// <summary>
        /// Contains and IndexOf use the inner list's own equality rules and accept values of any
        /// type.
        /// </summary>
        private bool ContainsCore(object value)
        {
            return InnerList.Contains(value);
        }

        private int IndexOfCore(object value)
        {
            return InnerList.IndexOf(value);
        }

        /// <summary>
        /// Both items are read before the guard, so an invalid index throws before any callback
        /// runs. Replacement raises ItemChanged.
        /// </summary>
        private void SetIndexedCore(int index, object value)
        {
            // The remove callback runs while the old item is still in place and the add callback
            // after the new one is stored.
            T newItem = (T)value;
            T oldItem = (T)InnerList[index];
            // Needed because SafeAccess(Proc) reports nothing; it stays false when another
            // mutation was in progress, and then no ItemChanged is raised.
            bool replaced = false;
            SafeAccess(delegate
                        {
                            CallRemoveItemDelegate(oldItem);
                            InnerList[index] = newItem;
                            replaced = true;
                            CallAddItemDelegate(newItem);
                        });
            if (replaced && m_ListChanged != null)
            {
                m_ListChanged(this, new ListChangedEventArgs(ListChangedType.ItemChanged, index));
            }
        }

        private T GetIndexedCore(int index)
        {
            // The cast throws if the inner list holds an element that is not a T.
            return (T)InnerList[index];
        }

        private void CopyToCore(Array array, int index)
        {
            InnerList.CopyTo(array, index);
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
        /// These capability flags are constants that the IBindingList, IList and ICollection
        /// properties below report.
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
        #endregion

        #region IBindingList interface
        /// <summary>
        /// Each explicit member forwards to its Core method, so every interface that declares a
        /// member gets the same behaviour.
        /// </summary>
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
        /// Handlers are stored in the protected m_ListChanged field, so subclasses can raise the
        /// same event.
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
        int IList.Add(object value)
        {
            // The cast throws InvalidCastException for a value that is not a T before any change
            // is made.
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
        /// Unlike IList.Remove, this reports whether the item was found in the list.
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

        #region Old publics
        /// <summary>
        /// Returns the new index, or -1 when called while another mutation is in progress.
        /// </summary>
        public int Add(T item)
        {
            return AddCore(item);
        }

        public void Remove(T item)
        {
            RemoveCore(item);
        }
        #endregion
    }
}
