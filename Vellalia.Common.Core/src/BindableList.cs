using System;
using System.Diagnostics;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using Vellalia.Common.Core.Collections;
using Vellalia.Common.Properties;


namespace Vellalia.Common.Core
{
  /// <summary>
  /// Represents a bindable strongly typed collection of objects.
  /// </summary>
  /// <typeparam name="T"></typeparam>
  public class BindableList<T> : IWrapper, IBindingList<T> 
    where T : IBindable, new()
  {
    /// <summary>
    /// ctor.
    /// </summary>
    /// <param name="add">A delegate to be called after adding item to the list.</param>
    /// <param name="remove">A delegate to be called after removing item from the list.</param>
    /// <param name="lazyBehavior">Lazy loading behavior, InitializeOnLazy.Never (default) or InitializeOnLazy.Always</param>
    protected BindableList(Action<T> add, Action<T> remove, InitializeOnLazy lazyBehavior)
    {
      // There is no default lazy behavior here, so the caller's value decides whether SafeAccess
      // runs its action.
      m_AddItemDelegate = add;
      m_RemoveItemDelegate = remove;
      m_LazyBehavior = lazyBehavior;
    }

    /// <summary>
    /// ctor.
    /// </summary>
    /// <param name="add">A delegate to be called after adding item to the list.</param>
    /// <param name="remove">A delegate to be called after removing item from the list.</param>
    public BindableList(Action<T> add, Action<T> remove)
    {
      // The lazy behavior stays at its field default, InitializeOnLazy.Never, so ShouldInitialize
      // is always true.
      m_AddItemDelegate = add;
      m_RemoveItemDelegate = remove;
    }

    /// <summary>
    /// IWrapper.Value
    /// </summary>
    object IWrapper.Value
    { 
      get { return m_InnerList; }
      set 
      {
        // The inner list can be set through IWrapper only once. Until it is set, every list
        // operation that touches InnerList throws NullReferenceException.
        if (m_InnerList != null)
          throw new InvalidOperationException("Internal error: Cannot set internal list twice.");

        if (value == null)
          throw new ArgumentNullException("InnerList");

        // The value must implement IList, or the cast throws InvalidCastException.
        m_InnerList = (IList)value;
      }
    }

    /// <summary>
    /// Provides some pattern for Add/Remove action support in derived classes.
    /// </summary>
    protected IDisposable AllowModifications
    {
      get
      {
        // Reading this property clears both flags right away. m_CallActions false stops the add
        // and remove callbacks. The flags stay cleared until the returned object is disposed,
        // which restores the guard flag to its earlier value and sets m_CallActions to true.
        bool wasInModificationOperation = m_IsInModificationOperation;
        m_IsInModificationOperation = false;

        m_CallActions = false;

        // On dispose, m_IsInModificationOperation gets back the value it had before this property
        // was read.
        Action safeCopy = () =>
        {
          m_IsInModificationOperation = wasInModificationOperation;
          m_CallActions = true;
        };

        return new DisposableAction(safeCopy);
      }
    }

    /// <summary>
    /// Returns true when list contents has been populated.
    /// </summary>
    protected bool IsInitialized
    {
      get { return true; }
    }

    /// <summary>
    /// Load the list contents explicitily.
    /// </summary>
    protected void Load()
    {
    }

    /// <summary>
    /// Clears the entire list.
    /// </summary>
    private void DoClear()
    {
      // The items are copied into an array first, so the remove callbacks cannot change the
      // collection while it is being enumerated. InnerList is emptied, the callbacks run and a
      // Reset event is raised.
      T[] coreItems = new T[InnerList.Count];
      InnerList.CopyTo(coreItems, 0);
      InnerList.Clear();

      foreach (T media in coreItems)
        CallRemoveItemDelegate(media);

      if (m_ListChanged != null)
        m_ListChanged(this, new ListChangedEventArgs(ListChangedType.Reset, -1));
    }

    /// <summary>
    /// Performs the specified access on the item unless a modification is already in progress.
    /// </summary>
    /// <param name="item"></param>
    /// <param name="act"></param>
    /// <param name="notify">Notification action.</param>
    protected bool SafeAccess(T item, Predicate<T> act, Action<T> notify)
    {
      // Nested calls are guards against re-entry, for example a callback that adds to this same
      // list. The nested call does nothing and reports false.
      if (m_IsInModificationOperation)
        return false;

      m_IsInModificationOperation = true;

      try
      {
        bool accessed = false;

        // When initialization is not due, act is skipped but notify still runs for the item, and
        // the method returns false.
        if (ShouldInitialize)
          accessed = act(item);

        notify(item);

        return accessed;
      }
      finally
      {
        // The flag is reset even if act or notify throws, so a failed operation does not block the
        // list.
        m_IsInModificationOperation = false;
      }
    }

    protected delegate void Proc();
    /// <summary>
    /// Performs the specified action unless a modification is already in progress.
    /// </summary>
    /// <param name="action"></param>
    protected void SafeAccess(Proc action)
    {
      // A call that arrives while another modification is running is dropped without any signal to
      // the caller.
      if (m_IsInModificationOperation)
        return;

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

    /// <summary>
    /// Returns true if the list content has been initialized.
    /// </summary>
    private bool ShouldInitialize // operation provides initialization if needed
    {
      // With Never this is always true. With Always it depends on IsInitialized, which currently
      // always returns true.
      get { return m_LazyBehavior == InitializeOnLazy.Never || IsInitialized; }
    }

    /// <summary>
    /// Calls the delegate given in constructor to remove an item from the list.
    /// </summary>
    /// <param name="item"></param>
    protected void CallRemoveItemDelegate(T item)
    {
      // Both the m_CallActions switch and a non-null delegate are required. A null callback is
      // allowed and simply ignored.
      if (m_CallActions && m_RemoveItemDelegate != null)
        m_RemoveItemDelegate(item);
    }

    /// <summary>
    /// Calls the delegate given in constructor to add an item to the list.
    /// </summary>
    /// <param name="item"></param>
    protected void CallAddItemDelegate(T item)
    {
      if (m_CallActions && m_AddItemDelegate != null)
        m_AddItemDelegate(item);
    }

    /// <summary>
    /// Adds core object T to the list.
    /// <remarks>T class AddItemDelegate will be called after successfull adding to the list.</remarks>
    /// <para>- also ListChanged event will be invoked.</para>
    /// <para>Returns the index of the new element or -1 if the core item could not be added to the list.</para>
    /// </summary>
    protected int AddCore(T item)
    {
      int index = -1;

      // The add callback runs inside the guarded section, after InnerList.Add. A throwing callback
      // leaves the item in the list but sends no event.
      bool added = SafeAccess(item, (T t) => { index = InnerList.Add(item); return true; }, CallAddItemDelegate);

      if (added)
      {
        Trace.Assert(index >= 0, "Internal error: InnerList.Add did not return list index >= 0.");
        // The item records its own position. This position only stays correct for appends; later
        // inserts and removals do not refresh it.
        item.ListIndex = index;

        if (m_ListChanged != null)
          m_ListChanged(this, new ListChangedEventArgs(ListChangedType.ItemAdded, index));

        return index;
      }

      // A return of -1 means re-entry or skipped initialization, and the item was not added.
      return -1;
    }

    /// <summary>
    /// Clears the entire list.
    /// </summary>
    protected void ClearCore()
    {
      SafeAccess(DoClear);      
    }

    /// <summary>
    /// Returns the number of items currently in the list.
    /// </summary>
    private int GetCountCore()
    {
      return InnerList.Count;
    }

    /// <summary>
    /// Removes the specified core object T from the list.
    /// <para>T class RemoveItemDelegate will be called after successfull remove operation.</para>
    /// Also ListChanged event is invoked.
    /// </summary>
    /// <param name="item">The item to remove.</param>
    private bool RemoveCoreWithCheck(T item)
    {
      // IndexOf uses the inner list's equality, so for value-equal items the first match is the
      // one removed.
      int index = InnerList.IndexOf(item);

      // An item that is not in the list gives false, with no callback and no event.
      if (index < 0)
        return false;

      RemoveAtCore(index);

      return true;
    }

    /// <summary>
    /// Removes the specified core object T from the list.
    /// <para>T class RemoveItemDelegate will be called after successfull remove operation.</para>
    /// Also ListChanged event is invoked.
    /// </summary>
    /// <param name="item">The item to remove.</param>
    private void RemoveCore(T item)
    {
      RemoveCoreWithCheck(item);
    }

    /// <summary>
    /// Removes the core object T from the list at the specified index.
    /// <para>T class RemoveItemDelegate will be called after successfull remove operation.</para>
    /// Also ListChanged event is invoked.
    /// </summary>
    /// <param name="index">The index of the item to remove.</param>
    private void RemoveAtCore(int index)
    {
      // The index must be inside the list, or the indexer throws ArgumentOutOfRangeException
      // before anything changes.
      T item = (T)InnerList[index];

      if (!SafeAccess((T)InnerList[index], (T t) => { InnerList.RemoveAt(index); return true; }, CallRemoveItemDelegate))
        return;

      // The removed item is marked as no longer belonging to any position. The ItemDeleted event
      // reports the old index.
      item.ListIndex = -1;

      if (m_ListChanged != null)
        m_ListChanged(this, new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
    }

    /// <summary>
    /// Inserts a core object T to the list.
    /// </summary>
    /// <param name="index"></param>
    /// <param name="value"></param>
    private void InsertCore(int index, object value)
    {
      // An insert runs the add callback, sets the item's ListIndex and raises an ItemAdded event.
      if (!SafeAccess((T)value, (T t) => { InnerList.Insert(index, t); return true; }, CallAddItemDelegate))
        return;

      ((T)value).ListIndex = index;

      if (m_ListChanged != null)
        m_ListChanged(this, new ListChangedEventArgs(ListChangedType.ItemAdded, index));
    }

    /// <summary>
    /// Adds new element of core type T to the list.
    /// <para>T class AddItemDelegate will be called after successfull add operation.</para>
    /// <para>Also ListChanged event will be invoked.</para>
    /// </summary>
    private object AddNewCore()
    {
      // T's new() constraint lets the list create a blank element. It goes through AddCore, so the
      // callback and ItemAdded event fire.
      T item = new T();
      AddCore(item);
      return item;
    }

    /// <summary>
    /// </summary>
    /// <param name="itemIndex"></param>
    private void CancelNewCore(int itemIndex)
    {
      throw new NotImplementedException("The method or operation is not implemented.");
    }

    /// <summary>
    /// </summary>
    /// <param name="itemIndex"></param>
    private void EndNewCore(int itemIndex)
    {
      throw new NotImplementedException("The method or operation is not implemented.");
    }

    #region IEnumerable

    /// <summary>
    /// </summary>
    /// <returns></returns>
    private IEnumerator<T> GetEnumeratorCore()
    {
      // The items are enumerated lazily over the live inner list, so changing the list during the
      // loop throws from the inner enumerator.
      foreach (T item in InnerList)
        yield return item;
    }

    #endregion

    #region IBindingList Core Implementation

    /// <summary>
    /// May not be implemented.
    /// </summary>
    /// <param name="property"></param>
    private void AddIndexCore(PropertyDescriptor property)
    {

    }

    /// <summary>
    /// May not be implemented.
    /// </summary>
    /// <param name="property"></param>
    private void RemoveIndexCore(PropertyDescriptor property)
    {

    }

    /// <summary>
    /// </summary>
    /// <returns></returns>
    private ListSortDirection GetSortDirectionCore()
    {
      return m_SortDirection;
    }

    /// <summary>
    /// </summary>
    /// <param name="property"></param>
    /// <param name="direction"></param>
    private void ApplySortCore(PropertyDescriptor property, ListSortDirection direction)
    {
      m_SortDirection = direction;
      m_SortProperty = property;

      throw new NotImplementedException("The method or operation is not implemented.");
    }

    /// <summary>
    /// Not implemented
    /// </summary>
    private void RemoveSortCore()
    {
    }

    /// <summary>
    /// </summary>
    /// <param name="property"></param>
    /// <param name="key"></param>
    /// <returns></returns>
    private int FindCore(PropertyDescriptor property, object key)
    {
      throw new NotImplementedException("The method or operation is not implemented.");
    }

    /// <summary>
    /// </summary>
    /// <returns></returns>
    private bool GetIsSortedCore()
    {
      return m_IsSorted;
    }

    #endregion

    #region IList Core Implementation

    /// <summary>
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    private bool ContainsCore(object value)
    {
      return InnerList.Contains(value);
    }

    /// <summary>
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    private int IndexOfCore(object value)
    {
      return InnerList.IndexOf(value);
    }

    /// <summary>
    /// </summary>
    /// <param name="index"></param>
    /// <param name="value"></param>
    private void SetIndexedCore(int index, object value)
    {
      // The new value must be a T, or the cast throws InvalidCastException.
      T newItem = (T)value;

      T oldItem = (T)InnerList[index];

      // The old item is released before the slot is overwritten and the new item is registered
      // after it. An ItemChanged event is raised for the replacement.
      bool replaced = false;
      Proc setIndex = delegate()
      {

        CallRemoveItemDelegate(oldItem);
        InnerList[index] = newItem;
        replaced = true;
        CallAddItemDelegate(newItem);
      };

      // If a modification is already running, the whole replacement is dropped and the old item
      // stays in place.
      SafeAccess(setIndex);

      if (replaced && m_ListChanged != null)
        m_ListChanged(this, new ListChangedEventArgs(ListChangedType.ItemChanged, index));
    }

    /// <summary>
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    private T GetIndexedCore(int index)
    {
      return (T)InnerList[index];
    }

    #endregion

    #region ICollection Core Implementation

    /// <summary>
    /// </summary>
    /// <param name="array"></param>
    /// <param name="index"></param>
    private void CopyToCore(Array array, int index)
    {
      InnerList.CopyTo(array, index);
    }

    /// <summary>
    /// </summary>
    /// <returns></returns>
    private object GetSyncRootCore()
    {
      throw new NotImplementedException("The method or operation is not implemented.");
    }

    /// <summary>
    /// </summary>
    /// <returns></returns>
    private bool GetIsSynchronizedCore()
    {
      throw new NotImplementedException("The method or operation is not implemented.");
    }

    #endregion

    #region IBindingList Members

    /// <summary>
    /// </summary>
    /// <returns></returns>
    private bool GetAllowNewCore()
    {
      return true;
    }

    /// <summary>
    /// </summary>
    /// <returns></returns>
    private bool GetAllowRemoveCore()
    {
      return true;
    }

    /// <summary>
    /// </summary>
    /// <returns></returns>
    private bool GetAllowEditCore()
    {
      return true;
    }

    /// <summary>
    /// </summary>
    /// <returns></returns>
    private bool GetSupportsChangeNotificationCore()
    {
      return true;
    }

    /// <summary>
    /// </summary>
    /// <returns></returns>
    private bool GetSupportsSearchingCore()
    {
      return true;
    }

    /// <summary>
    /// </summary>
    /// <returns></returns>
    private bool GetSupportsSortingCore()
    {
      return true;
    }

    #endregion

    #region IList Members

    /// <summary>
    /// </summary>
    /// <returns></returns>
    private bool GetIsFixedSizeCore()
    {
      return false;
    }

    /// <summary>
    /// </summary>
    /// <returns></returns>
    private bool GetIsReadOnlyCore()
    {
      return false;
    }

    #endregion

    #region IRaiseItemChangedEvents Members

    /// <summary>
    /// </summary>
    /// <returns></returns>
    private bool GetRaisesItemChangedEventsCore()
    {
      return true;
    }

    #endregion

    /// <summary>
    /// </summary>
    /// <returns></returns>
    private PropertyDescriptor GetSortPropertyCore()
    {
      return m_SortProperty;
    }

    /// <summary>
    /// </summary>
    /// <returns></returns>
    public IList InnerList
    {
      get { return m_InnerList; }
      // Unlike IWrapper.Value, this setter accepts null and allows replacement, and it skips all
      // callbacks.
      set { m_InnerList = value; }
    }

    #region Public Events

    /// <summary>
    /// </summary>
    protected event ListChangedEventHandler m_ListChanged;

    #endregion

    #region IBindingList Members

    /// <summary>
    /// </summary>
    /// <param name="property"></param>
    void IBindingList.AddIndex(PropertyDescriptor property)
    {
      AddIndexCore(property);
    }

    /// <summary>
    /// </summary>
    /// <returns></returns>
    object IBindingList.AddNew()
    {
      return AddNewCore();
    }

    /// <summary>
    /// 
    /// </summary>
    bool IBindingList.AllowEdit
    {
      get { return GetAllowEditCore(); }
    }

    /// <summary>
    /// </summary>
    bool IBindingList.AllowNew
    {
      get { return GetAllowNewCore(); }
    }

    /// <summary>
    /// </summary>
    bool IBindingList.AllowRemove
    {
      get { return GetAllowRemoveCore(); }
    }

    /// <summary>
    /// </summary>
    /// <param name="property"></param>
    /// <param name="direction"></param>
    void IBindingList.ApplySort(PropertyDescriptor property, ListSortDirection direction)
    {
      ApplySortCore(property, direction);
    }

    /// <summary>
    /// </summary>
    /// <param name="property"></param>
    /// <param name="key"></param>
    /// <returns></returns>
    int IBindingList.Find(PropertyDescriptor property, object key)
    {
      return FindCore(property, key);
    }

    /// <summary>
    /// </summary>
    bool IBindingList.IsSorted
    {
      get { return GetIsSortedCore(); }
    }

    /// <summary>
    /// </summary>
    event ListChangedEventHandler IBindingList.ListChanged
    {
      add { m_ListChanged += value; }
      remove { m_ListChanged -= value; }
    }

    /// <summary>
    /// </summary>
    /// <param name="property"></param>
    void IBindingList.RemoveIndex(PropertyDescriptor property)
    {
      RemoveIndexCore(property);
    }

    /// <summary>
    /// </summary>
    void IBindingList.RemoveSort()
    {
      RemoveSortCore();
    }

    /// <summary>
    /// </summary>
    ListSortDirection IBindingList.SortDirection
    {
      get { return GetSortDirectionCore(); }
    }

    /// <summary>
    /// </summary>
    PropertyDescriptor IBindingList.SortProperty
    {
      get { return GetSortPropertyCore(); }
    }

    /// <summary>
    /// </summary>
    bool IBindingList.SupportsChangeNotification
    {
      get { return GetSupportsChangeNotificationCore(); }
    }

    /// <summary>
    /// </summary>
    bool IBindingList.SupportsSearching
    {
      get { return GetSupportsSearchingCore(); }
    }

    /// <summary>
    /// </summary>
    bool IBindingList.SupportsSorting
    {
      get { return GetSupportsSortingCore(); }
    }
    #endregion

    #region IList Members

    /// <summary>
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    int IList.Add(object value)
    {
      // A value that is not a T throws InvalidCastException. The return value follows AddCore,
      // with -1 meaning the item was not added.
      return AddCore((T)value);
    }

    /// <summary>
    /// </summary>
    void IList.Clear()
    {
      ClearCore();
    }

    /// <summary>
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    bool IList.Contains(object value)
    {
      return ContainsCore(value);
    }

    /// <summary>
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    int IList.IndexOf(object value)
    {
      return IndexOfCore(value);
    }

    /// <summary>
    /// </summary>
    /// <param name="index"></param>
    /// <param name="value"></param>
    void IList.Insert(int index, object value)
    {
      InsertCore(index, value);
    }

    /// <summary>
    /// </summary>
    bool IList.IsFixedSize
    {
      get { return GetIsFixedSizeCore(); }
    }

    /// <summary>
    /// </summary>
    bool IList.IsReadOnly
    {
      get { return GetIsReadOnlyCore(); }
    }

    /// <summary>
    /// </summary>
    /// <param name="value"></param>
    void IList.Remove(object value)
    {
      // This goes through the checked path, so an item that is missing is ignored without an
      // error.
      RemoveCore((T)value);
    }

    /// <summary>
    /// </summary>
    /// <param name="index"></param>
    void IList.RemoveAt(int index)
    {
      RemoveAtCore(index);
    }

    /// <summary>
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    object IList.this[int index]
    {
      get { return GetIndexedCore(index); }
      set { SetIndexedCore(index, value); }
    }

    #endregion

    #region ICollection Members

    /// <summary>
    /// </summary>
    /// <param name="array"></param>
    /// <param name="index"></param>
    void ICollection.CopyTo(Array array, int index)
    {
      CopyToCore(array, index);
    }

    /// <summary>
    /// </summary>
    int ICollection.Count
    {
      get { return GetCountCore(); }
    }

    /// <summary>
    /// </summary>
    bool ICollection.IsSynchronized
    {
      get { return GetIsSynchronizedCore(); }
    }

    /// <summary>
    /// </summary>
    object ICollection.SyncRoot
    {
      get { return GetSyncRootCore(); }
    }

    #endregion

    #region IList<T> Members

    /// <summary>
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    int IList<T>.IndexOf(T item)
    {
      return IndexOfCore(item);
    }

    /// <summary>
    /// </summary>
    /// <param name="index"></param>
    /// <param name="item"></param>
    void IList<T>.Insert(int index, T item)
    {
      InsertCore(index, item);
    }

    /// <summary>
    /// </summary>
    /// <param name="index"></param>
    void IList<T>.RemoveAt(int index)
    {
      RemoveAtCore(index);
    }

    /// <summary>
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    T IList<T>.this[int index]
    {
      get { return GetIndexedCore(index); }
      set { SetIndexedCore(index, value); }
    }

    #endregion

    #region ICollection<T> Members

    /// <summary>
    /// </summary>
    /// <param name="item"></param>
    void ICollection<T>.Add(T item)
    {
      AddCore(item);
    }

    /// <summary>
    /// </summary>
    void ICollection<T>.Clear()
    {
      ClearCore();
    }

    /// <summary>
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    bool ICollection<T>.Contains(T item)
    {
      return ContainsCore(item);
    }

    /// <summary>
    /// </summary>
    /// <param name="array"></param>
    /// <param name="arrayIndex"></param>
    void ICollection<T>.CopyTo(T[] array, int arrayIndex)
    {
      CopyToCore(array, arrayIndex);
    }

    /// <summary>
    /// </summary>
    int ICollection<T>.Count
    {
      get { return GetCountCore(); }
    }

    /// <summary>
    /// </summary>
    bool ICollection<T>.IsReadOnly
    {
      get { return GetIsReadOnlyCore(); }
    }

    /// <summary>
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    bool ICollection<T>.Remove(T item)
    {
      // This returns false when the item is missing, which matches the ICollection<T> contract.
      return RemoveCoreWithCheck(item);
    }

    #endregion

    #region IEnumerable<T> Members

    /// <summary>
    /// </summary>
    /// <returns></returns>
    IEnumerator<T> IEnumerable<T>.GetEnumerator()
    {
      return GetEnumeratorCore();
    }

    #endregion

    #region IEnumerable Members

    /// <summary>
    /// </summary>
    /// <returns></returns>
    IEnumerator IEnumerable.GetEnumerator()
    {
      return GetEnumeratorCore();
    }

    #endregion

    #region ICancelAddNew Members

    /// <summary>
    /// </summary>
    /// <param name="itemIndex"></param>
    void ICancelAddNew.CancelNew(int itemIndex)
    {
      CancelNewCore(itemIndex);
    }

    /// <summary>
    /// </summary>
    /// <param name="itemIndex"></param>
    void ICancelAddNew.EndNew(int itemIndex)
    {
      EndNewCore(itemIndex);
    }

    #endregion

    #region IRaiseItemChangedEvents Members

    /// <summary>
    /// </summary>
    bool IRaiseItemChangedEvents.RaisesItemChangedEvents
    {
      get { return GetRaisesItemChangedEventsCore(); }
    }

    #endregion

    /// <summary>
    /// Adds an object T to the list.
    /// </summary>
    /// <param name="item"></param>
    public int Add(T item)
    {
       // Returns the new index, or -1 when the add was refused during another modification.
       return AddCore(item);
    }

    /// <summary>
    /// Removes an object T from the list.
    /// </summary>
    /// <param name="item"></param>
    public void Remove(T item)
    {
      RemoveCore(item);
    }

    #region Private data

    /// <summary>
    /// </summary>
    private readonly Action<T> m_AddItemDelegate;

    /// <summary>
    /// </summary>
    private readonly Action<T> m_RemoveItemDelegate;

    /// <summary>
    /// </summary>
    private readonly InitializeOnLazy m_LazyBehavior = InitializeOnLazy.Never;

    /// <summary>
    /// </summary>
    private bool m_IsInModificationOperation;

    /// <summary>
    /// </summary>
    private bool m_CallActions = true;

    /// <summary>
    /// </summary>
    private ListSortDirection m_SortDirection;

    /// <summary>
    /// </summary>
    private PropertyDescriptor m_SortProperty;

    /// <summary>
    /// </summary>
    private bool m_IsSorted;

    /// <summary>
    /// The list stays null until it is assigned through IWrapper.Value or InnerList.
    /// </summary>
    private IList m_InnerList;
    #endregion
  }
}
