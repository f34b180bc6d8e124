/*
 * Exposes a non-generic list to WinForms binding as an IBindingList and ITypedList. List
 * operations and change events come from an internal BindingSource built over the content. The
 * item properties come from a supplied ICustomTypeDescriptor rather than from the item type. Each
 * list member forwards to the BindingSource. Its ListChanged events are re-raised with this list
 * as sender.
 */
namespace Ixvivex.UI.WinForms.DataBinding
{
  #region Using Directives

  using System;
  using System.Collections;
  using System.ComponentModel;
  using System.Windows.Forms;

  #endregion

  public class TypedBindingList : IBindingList, ITypedList
  {
    private readonly string m_Name;
    private readonly ICustomTypeDescriptor m_TypeDescriptor;
    private readonly IBindingList m_BindingList;

    /// <summary>
    /// The type descriptor and content must not be null; the name may be null and is returned from
    /// GetListName as given.
    /// </summary>
    public TypedBindingList(ICustomTypeDescriptor typeDescriptor, string name, IList content)
    {
      if (typeDescriptor == null)
        throw new ArgumentNullException("typeDescriptor");

      if (content == null)
        throw new ArgumentNullException("content");

      m_BindingList = CreateBindingList(content);

      m_Name = name;
      m_TypeDescriptor = typeDescriptor;
    }

    /// <summary>
    /// The handler is attached before DataSource is assigned. Events raised during that assignment
    /// find no subscribers, since nobody can subscribe before the constructor returns.
    /// </summary>
    private IBindingList CreateBindingList(IList content)
    {
      // With a plain IList as content, sorting and searching are not supported. Changes made to
      // content outside this wrapper are not reported.
      var bindingSource = new BindingSource();
      bindingSource.ListChanged += OnInternalListChanged;
      bindingSource.DataSource = content;
      return bindingSource;
    }

    #region IBindingList members

    public void AddIndex(PropertyDescriptor property)
    {
      m_BindingList.AddIndex(property);
    }

    /// <summary>
    /// The BindingSource creates the new item. AllowNew shows whether the content allows that.
    /// </summary>
    public object AddNew()
    {
      return m_BindingList.AddNew();
    }

    public bool AllowEdit
    {
      get { return m_BindingList.AllowEdit; }
    }

    public bool AllowNew
    {
      get { return m_BindingList.AllowNew; }
    }

    public bool AllowRemove
    {
      get { return m_BindingList.AllowRemove; }
    }

    public void ApplySort(PropertyDescriptor property, ListSortDirection direction)
    {
      m_BindingList.ApplySort(property, direction);
    }

    public int Find(PropertyDescriptor property, object key)
    {
      return m_BindingList.Find(property, key);
    }

    public bool IsSorted
    {
      get { return m_BindingList.IsSorted; }
    }

    /// <summary>
    /// The public accessors keep handlers here and not on the BindingSource, so raising can
    /// substitute this list as sender.
    /// </summary>
    private event ListChangedEventHandler m_ListChanged;
    public event ListChangedEventHandler ListChanged
    {
      add
      {
        m_ListChanged += value;
      }
      remove
      {
        m_ListChanged -= value;
      }
    }

    private void OnInternalListChanged(object sender, ListChangedEventArgs e)
    {
      // The event arguments pass unchanged. Their indexes are BindingSource positions, which match
      // this list's own because every member forwards to the same source.
      if (m_ListChanged != null) m_ListChanged(this, e);
    }

    public void RemoveIndex(PropertyDescriptor property)
    {
      m_BindingList.RemoveIndex(property);
    }

    public void RemoveSort()
    {
      m_BindingList.RemoveSort();
    }

    public ListSortDirection SortDirection
    {
      get { return m_BindingList.SortDirection; }
    }

    public PropertyDescriptor SortProperty
    {
      get { return m_BindingList.SortProperty; }
    }

    public bool SupportsChangeNotification
    {
      get { return m_BindingList.SupportsChangeNotification; }
    }

    public bool SupportsSearching
    {
      get { return m_BindingList.SupportsSearching; }
    }

    public bool SupportsSorting
    {
      get { return m_BindingList.SupportsSorting; }
    }

    #endregion

    #region IList members

    /// <summary>
    /// Returns the index the BindingSource assigned to the added item.
    /// </summary>
    public int Add(object value)
    {
      return m_BindingList.Add(value);
    }

    public void Clear()
    {
      m_BindingList.Clear();
    }

    public bool Contains(object value)
    {
      return m_BindingList.Contains(value);
    }

    public int IndexOf(object value)
    {
      return m_BindingList.IndexOf(value);
    }

    public void Insert(int index, object value)
    {
      m_BindingList.Insert(index, value);
    }

    public bool IsFixedSize
    {
      get { return m_BindingList.IsFixedSize; }
    }

    public bool IsReadOnly
    {
      get { return m_BindingList.IsReadOnly; }
    }

    public void Remove(object value)
    {
      m_BindingList.Remove(value);
    }

    public void RemoveAt(int index)
    {
      m_BindingList.RemoveAt(index);
    }

    /// <summary>
    /// Reads and writes go through the BindingSource, so a write raises ItemChanged to this list's
    /// listeners.
    /// </summary>
    public object this[int index]
    {
      get { return m_BindingList[index]; }
      set { m_BindingList[index] = value; }
    }

    public void CopyTo(Array array, int index)
    {
      m_BindingList.CopyTo(array, index);
    }

    /// <summary>
    /// Counts through the BindingSource, which reflects the current content.
    /// </summary>
    public int Count
    {
      get { return m_BindingList.Count; }
    }

    public bool IsSynchronized
    {
      get { return m_BindingList.IsSynchronized; }
    }

    public object SyncRoot
    {
      get { return m_BindingList.SyncRoot; }
    }

    #endregion

    #region IEnumerable members

    /// <summary>
    /// Enumerates through the BindingSource, in its current order.
    /// </summary>
    public IEnumerator GetEnumerator()
    {
      return m_BindingList.GetEnumerator();
    }

    #endregion

    #region ITypedList members

    /// <summary>
    /// List accessors are ignored, so the same properties are returned for any binding path. With a
    /// FilterTypeDescriptor, that is its filtered set, possibly cached.
    /// </summary>
    public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
    {
      return TypeDescriptor.GetProperties();
    }

    /// <summary>
    /// The name is the same whatever accessors are passed.
    /// </summary>
    public string GetListName(PropertyDescriptor[] listAccessors)
    {
      return m_Name;
    }

    #endregion

    /// <summary>
    /// Fixed at construction; each GetItemProperties call asks it for properties again.
    /// </summary>
    public ICustomTypeDescriptor TypeDescriptor
    {
      get { return m_TypeDescriptor; }
    }
  }
}
