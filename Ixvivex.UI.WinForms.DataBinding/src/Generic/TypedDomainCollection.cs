/*
 * Wraps an IDomainCollection<T> so data binding sees a list with a fixed name and item properties
 * taken from a supplied ICustomTypeDescriptor, while list, binding, sorting, searching, add-new
 * and removal operations are forwarded to the wrapped collection. The three fields are set once in
 * the constructor and read by the other members. ListChanged is the only member with its own
 * state. Handlers are kept in a private delegate, and one forwarding handler is attached to the
 * wrapped collection when the first handler arrives and detached when the last one leaves. Each
 * forwarded event is re-raised with this wrapper as sender. Several members cast the wrapped
 * collection to IList, IList<T>, IRemoveableItemsList or IParent, so they rely on it implementing
 * those interfaces.
 */
using Ixvivex.DomainModel;
using Ixvivex.DomainModel.Default;
using Ixvivex.Persistence;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace Ixvivex.UI.WinForms.DataBinding.Generic
{
    /// <summary>
    /// Exposes a domain collection as a bindable list whose item properties come from a supplied
    /// type descriptor rather than from T. All list operations go to the wrapped collection.
    /// </summary>
    public class TypedDomainCollection<T> : IDomainCollection<T>
        where T : IDomainBase
    {
        /// <summary>
        /// Returned by both Name and GetListName and fixed after construction.
        /// </summary>
        private readonly string m_Name;
        public string Name
        {
            get
            {
                return m_Name;
            }
        }

        /// <summary>
        /// Source of the item properties reported to binding; GetItemProperties asks it on each
        /// request rather than caching the result.
        /// </summary>
        private readonly ICustomTypeDescriptor m_TypeDescriptor;
        public ICustomTypeDescriptor TypeDescriptor
        {
            get
            {
                return m_TypeDescriptor;
            }
        }

        /// <summary>
        /// Target of every forwarded call and source of the events re-raised through ListChanged.
        /// </summary>
        private readonly IDomainCollection<T> m_DomainCollection;
        public IDomainCollection<T> DomainCollection
        {
            get
            {
                return m_DomainCollection;
            }
        }

        /// <summary>
        /// Subscribes to the wrapped collection's ListChanged only while this wrapper's ListChanged
        /// has handlers, so that collection holds a reference to this wrapper only for that time.
        /// </summary>
        public TypedDomainCollection(ICustomTypeDescriptor typeDescriptor, string name, IDomainCollection<T> domainCollection)
        {
            // No argument is checked, so a null descriptor or collection surfaces later as a
            // NullReferenceException in the first member that uses it.
            m_TypeDescriptor = typeDescriptor;
            m_Name = name;
            m_DomainCollection = domainCollection;
        }

        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            // listAccessors is ignored, so nested list requests get the same top-level properties
            // from the descriptor.
            return m_TypeDescriptor.GetProperties();
        }

        /// <summary>
        /// The same name is returned for every accessor path, including nested lists.
        /// </summary>
        public string GetListName(PropertyDescriptor[] listAccessors)
        {
            return m_Name;
        }

        #region IDomainCollection<T> Members

        /// <summary>
        /// Setting this changes the wrapped collection itself, so it affects anything else bound to
        /// that collection as well as what this wrapper forwards.
        /// </summary>
        public bool RaiseListChangedEvents
        {
            get { return m_DomainCollection.RaiseListChangedEvents; }
            set { m_DomainCollection.RaiseListChangedEvents = value; }
        }

        /// <summary>
        /// Read-only here; assignment by index is available only through the explicit IList indexer
        /// further down.
        /// </summary>
        public T this[int index]
        {
            get
            {
                return m_DomainCollection[index];
            }
        }

        public void Add(T item)
        {
            m_DomainCollection.Add(item);
        }    

        public IDomainBase Parent
        {
            get
            {
                return m_DomainCollection.Parent;
            }
        }

        /// <summary>
        /// Casting the item to object selects the object overload of IRemoveableItemsList. The cast
        /// of the collection throws InvalidCastException if the wrapped collection does not
        /// implement that interface.
        /// </summary>
        public void Remove(IConversation conversation, T item)
        {
            ((IRemoveableItemsList)m_DomainCollection).Remove(conversation, (object)item);
        }

        public void Remove(IConversation conversation, T item, IDeleteInstanceStatus deleteInstanceStatus)
        {
            ((IRemoveableItemsList)m_DomainCollection).Remove(conversation, (object)item, deleteInstanceStatus);
        }

        /// <summary>
        /// Index-based removal with a conversation goes straight to the wrapped collection, unlike
        /// the item overloads above, which go through IRemoveableItemsList.
        /// </summary>
        public void RemoveItem(IConversation conversation, int index)
        {
            m_DomainCollection.RemoveItem(conversation, index);
        }

        public void RemoveItem(T item)
        {
            m_DomainCollection.RemoveItem(item);
        }

        public void Remove(IEnumerable<T> items)
        {
            m_DomainCollection.Remove(items);
        }
        #endregion

        #region IBindingList Members

        public void AddIndex(PropertyDescriptor property)
        {
            m_DomainCollection.AddIndex(property);
        }

        public object AddNew()
        {
            return m_DomainCollection.AddNew();
        }

        public bool AllowEdit
        {
            get { return m_DomainCollection.AllowEdit; }
        }

        public bool AllowNew
        {
            get { return m_DomainCollection.AllowNew; }
        }

        public bool AllowRemove
        {
            get { return m_DomainCollection.AllowRemove; }
        }

        public void ApplySort(PropertyDescriptor property, ListSortDirection direction)
        {
            m_DomainCollection.ApplySort(property, direction);
        }

        public int Find(PropertyDescriptor property, object key)
        {
            return m_DomainCollection.Find(property, key);
        }

        public bool IsSorted
        {
            get { return m_DomainCollection.IsSorted; }
        }

        /// <summary>
        /// Holds this wrapper's own subscribers; null means nobody is listening and no forwarding
        /// handler is attached to the wrapped collection.
        /// </summary>
        private ListChangedEventHandler m_ListChanged;
        public event ListChangedEventHandler ListChanged
        {
            add
            {
                // Recorded before the add so that only the change from no handlers to some
                // handlers subscribes to the wrapped collection; a second handler reuses the
                // single forwarding subscription, and adding null leaves the delegate null, so
                // nothing is subscribed.
                bool wasEmpty = m_ListChanged == null;
                m_ListChanged += value;
                if (wasEmpty && m_ListChanged != null)
                    m_DomainCollection.ListChanged += DomainCollection_ListChanged;
            }
            remove
            {
                // With no handlers there is no forwarding subscription either, so there is nothing
                // to detach.
                if (m_ListChanged == null)
                    return;
                m_ListChanged -= value;
                // Detach only when the last handler goes: with handlers A and B, removing A keeps
                // forwarding for B, and removing B then unsubscribes. Removing a handler that was
                // never added leaves the delegate unchanged and the subscription in place.
                if (m_ListChanged == null)
                    m_DomainCollection.ListChanged -= DomainCollection_ListChanged;
            }
        }

        public void RemoveIndex(PropertyDescriptor property)
        {
            m_DomainCollection.RemoveIndex(property);
        }

        public void RemoveSort()
        {
            m_DomainCollection.RemoveSort();
        }

        public ListSortDirection SortDirection
        {
            get { return m_DomainCollection.SortDirection; }
        }

        public PropertyDescriptor SortProperty
        {
            get { return m_DomainCollection.SortProperty; }
        }

        public bool SupportsChangeNotification
        {
            get { return m_DomainCollection.SupportsChangeNotification; }
        }

        public bool SupportsSearching
        {
            get { return m_DomainCollection.SupportsSearching; }
        }

        public bool SupportsSorting
        {
            get { return m_DomainCollection.SupportsSorting; }
        }

        #endregion

        #region IList Members

        /// <summary>
        /// IList members go through the non-generic interface so the wrapped collection's own IList
        /// implementation handles untyped values.
        /// </summary>
        public int Add(object value)
        {
            return ((IList)m_DomainCollection).Add(value);
        }

        /// <summary>
        /// Clearing uses the wrapped collection's IList.Clear, not the conversation-based removal
        /// overloads.
        /// </summary>
        public void Clear()
        {
            ((IList)m_DomainCollection).Clear();
        }

        public bool Contains(object value)
        {
            return ((IList)m_DomainCollection).Contains(value);
        }

        public int IndexOf(object value)
        {
            return ((IList)m_DomainCollection).IndexOf(value);
        }

        public void Insert(int index, object value)
        {
            ((IList)m_DomainCollection).Insert(index, value);
        }

        public bool IsFixedSize
        {
            get { return ((IList)m_DomainCollection).IsFixedSize; }
        }

        public bool IsReadOnly
        {
            get { return ((IList)m_DomainCollection).IsReadOnly; }
        }

        public void Remove(object value)
        {
            ((IList)m_DomainCollection).Remove(value);
        }

        public void RemoveAt(int index)
        {
            ((IList)m_DomainCollection).RemoveAt(index);
        }

        /// <summary>
        /// The setter casts to T, so assigning a value of any other type throws
        /// InvalidCastException.
        /// </summary>
        object IList.this[int index]
        {
            get
            {
                // The getter also goes through IList<T>, so both directions of the untyped indexer
                // use the wrapped collection's typed indexer.
                return ((IList<T>)m_DomainCollection)[index];
            }
            set
            {
                ((IList<T>)m_DomainCollection)[index] = (T)value;
            }
        }

        #endregion

        #region ICollection Members

        public void CopyTo(Array array, int index)
        {
            // The array is handed straight to the wrapped collection, which decides what element
            // types it accepts.
            m_DomainCollection.CopyTo(array, index);
        }

        public int Count
        {
            get { return m_DomainCollection.Count; }
        }

        public bool IsSynchronized
        {
            get { return m_DomainCollection.IsSynchronized; }
        }

        public object SyncRoot
        {
            get { return m_DomainCollection.SyncRoot; }
        }

        #endregion

        #region IEnumerable Members

        public IEnumerator GetEnumerator()
        {
            // Both enumerators come from the typed IEnumerable<T> implementation of the wrapped
            // collection.
            return ((IEnumerable<T>)m_DomainCollection).GetEnumerator();
        }

        #endregion

        #region ICancelAddNew Members

        /// <summary>
        /// The index is passed unchanged because this wrapper does no filtering or reordering, so
        /// its indices are those of the wrapped collection.
        /// </summary>
        public void CancelNew(int itemIndex)
        {
            m_DomainCollection.CancelNew(itemIndex);
        }

        public void EndNew(int itemIndex)
        {
            m_DomainCollection.EndNew(itemIndex);
        }

        #endregion

        #region IRaiseItemChangedEvents Members

        /// <summary>
        /// Passed through because item change notifications arrive via the wrapped collection's
        /// ListChanged, which this wrapper forwards.
        /// </summary>
        public bool RaisesItemChangedEvents
        {
            get
            {
                return m_DomainCollection.RaisesItemChangedEvents;
            }
        }

        #endregion

        #region Generic IEnumerable Members
        IEnumerator<T> IEnumerable<T>.GetEnumerator()
        {
            // The same enumerator as the non-generic GetEnumerator, exposed as IEnumerator<T> for
            // typed iteration.
            return ((IEnumerable<T>)m_DomainCollection).GetEnumerator();
        }
        #endregion

        /// <summary>
        /// Detaches the forwarding handler from the wrapped collection when the wrapper is
        /// finalized, whatever handlers are still held in m_ListChanged.
        /// </summary>
        ~TypedDomainCollection()
        {
            m_DomainCollection.ListChanged -= DomainCollection_ListChanged;
        }

        /// <summary>
        /// Re-raises with this wrapper as sender so bound controls see the list they were bound to,
        /// not the inner collection.
        /// </summary>
        private void DomainCollection_ListChanged(object sender, ListChangedEventArgs e)
        {
            // Copying to a local means a handler removed between the null check and the call
            // cannot turn the call into a null invocation.
            ListChangedEventHandler handler = m_ListChanged;
            if (handler != null)
                handler(this, e);
        }

        #region obsolete

        /// <summary>
        /// The untyped overloads forward the item as given; the typed Remove overloads above cast
        /// to object to reach these same IRemoveableItemsList methods.
        /// </summary>
        public void Remove(IConversation conversation, object item)
        {
            ((IRemoveableItemsList)m_DomainCollection).Remove(conversation, item);
        }

        public void Remove(IConversation conversation, object item, IDeleteInstanceStatus deleteInstanceStatus)
        {
            ((IRemoveableItemsList)m_DomainCollection).Remove(conversation, item, deleteInstanceStatus);
        }

        /// <summary>
        /// Casts the wrapped collection to IParent, which throws InvalidCastException if the
        /// collection does not implement that interface.
        /// </summary>
        public void UnbindChild(IPersistable child)
        {
            ((IParent)m_DomainCollection).UnbindChild(child);
        }
        #endregion
    }
}
