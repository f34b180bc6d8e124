using System;
using System.Collections.Generic;
using Vellalia.Common.Memento;
using System.Collections.ObjectModel;
using Ixvivex.Core.Utilities.Collections;
using System.ComponentModel;
using Vellalia.Common.Properties;
using System.Xml.Serialization;

namespace Vellalia.Common
{
    /// <summary>
    /// Type of a simple sortable bindable list that allows mementos support.
    /// </summary>
    public class SortableMementoList<T> : SortedBindingList<T>, IMementoSupporter where T : IMementoSupporter, IComparable
    {
        private bool m_RecordChanges;
        private List<ListChangedRecordEntry<T>> m_RecordedChanges;
        private readonly NewInstance m_CreateChildInstance;

        /// <summary>
        /// With this constructor no child factory is set, so restoring from a memento falls back to
        /// T's public parameterless constructor.
        /// </summary>
        public SortableMementoList()
            : base()
        {}

        /// <summary>
        /// This constructor does not chain to a base overload, so base() runs implicitly.
        /// </summary>
        public SortableMementoList(NewInstance createInstanceDelegate)
        { 
            m_CreateChildInstance = createInstanceDelegate;
        }

        public SortableMementoList(IList<T> list)
            : base(list)
        {}

        public SortableMementoList(IList<T> list, NewInstance createInstanceDelegate)
            : base(list)
        {
            m_CreateChildInstance = createInstanceDelegate;
        }
        
        #region IMementoSupporter Members

        [XmlIgnore]
        public IMemento Memento
        {
            get
            {
                // Each read creates a fresh snapshot holding every item's own memento.
                return new SortableMementoListMemento<T>(this);
            }
            set
            {
                // A NullMemento leaves the list unchanged. Any other memento must be a
                // SortableMementoListMemento, otherwise the cast throws.
                if (!(value is NullMemento))
                {
                    ((SortableMementoListMemento<T>)value).GetState(this);
                }
            }
        }

        /// <summary>
        /// Gets/Sets a bool value that determines wether the changes must be recorded or not.
        /// </summary>
        [XmlIgnore]
        public bool RecordChanges
        {
            get
            {
                return m_RecordChanges;
            }
            set
            {
                // The handler is always detached before the flag changes and attached after, so it
                // is never subscribed twice.
                if (this.m_RecordChanges != value)
                {
                    if (this.m_RecordChanges)
                    {
                        this.ListChanged -= new ListChangedEventHandler(AdvancedList_ListChanged);
                    }

                    this.m_RecordChanges = value;

                    if (this.m_RecordChanges)
                    {
                        // Turning recording on discards earlier entries. Turning it off keeps the
                        // old list, so it can still be read.
                        this.m_RecordedChanges = new List<ListChangedRecordEntry<T>>();
                        this.ListChanged += new ListChangedEventHandler(AdvancedList_ListChanged);
                    }
                }
            }
        }

        /// <summary>
        /// Records a single change in the recorded changes list.
        /// </summary>
        private void AdvancedList_ListChanged(object sender, ListChangedEventArgs e)
        {
            if ((m_RecordedChanges != null) && m_RecordChanges)
            {
                // A Reset is recorded only when it emptied the list, as Clear does; the Reset of a
                // sort keeps the items, so replaying it as Clear would lose them.
                if ((e.ListChangedType == ListChangedType.Reset) && (Count > 0))
                {
                    return;
                }

                T tag = default(T);
                // For added, moved or changed items the entry keeps the element now at NewIndex.
                // Deletions record no item because it is already gone.
                if (((e.ListChangedType == ListChangedType.ItemAdded) || (e.ListChangedType == ListChangedType.ItemMoved) || (e.ListChangedType == ListChangedType.ItemChanged)))
                {
                    tag = this[e.NewIndex];
                }

                m_RecordedChanges.Add(new ListChangedRecordEntry<T>(e, tag));
            }
        }

        /// <summary>
        /// Gets a read only list with the changes that have been recorded.
        /// </summary>
        public ReadOnlyCollection<ListChangedRecordEntry<T>> GetRecordedChanges()
        {
            // This returns null if recording has never been enabled, because the list is still
            // null.
            return m_RecordedChanges != null ? m_RecordedChanges.AsReadOnly() : null;
        }

        /// <summary>
        /// Applies the changes of the specified changed list to this list.
        /// </summary>
        public void ApplyRecordedChanges(SortableMementoList<T> changedList)
        {
            // Entries replay in their recorded order, and the indexes assume this list started in
            // the same state as changedList did.
            IList<ListChangedRecordEntry<T>> changes = changedList.GetRecordedChanges();
            if (changes != null)
            {
                foreach (ListChangedRecordEntry<T> change in changes)
                {
                    if (change.ListChangedEventArgs != null)
                    {
                        switch (change.ListChangedEventArgs.ListChangedType)
                        {
                            case ListChangedType.ItemAdded:
                                // The recorded item instance itself is inserted, so both lists
                                // share that object.
                                this.Insert(change.ListChangedEventArgs.NewIndex, change.Tag);
                                break;
                            case ListChangedType.ItemChanged:
                                int index = change.ListChangedEventArgs.NewIndex;
                                T original = this[index];
                                // An in-place change copies state through the memento, which keeps
                                // this list's own object.
                                Change(original, change.Tag);
                                break;
                            case ListChangedType.ItemDeleted:
                                this.RemoveAt(change.ListChangedEventArgs.NewIndex);
                                break;
                            case ListChangedType.ItemMoved:
                                // Move takes its arguments as (new, old), so this moves the
                                // element from OldIndex to NewIndex.
                                this.Move(change.ListChangedEventArgs.NewIndex, change.ListChangedEventArgs.OldIndex);
                                break;
                            case ListChangedType.Reset:
                                this.Clear();
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies the memento of changedItem to the object identified by originalItem.
        /// </summary>
        private static void Change(IMementoSupporter originalItem, IMementoSupporter changedItem)
        {
            originalItem.Memento = changedItem.Memento;
        }

        /// <summary>
        /// Move an item
        /// </summary>
        /// <param name="newIndex">New index</param>
        /// <param name="oldIndex">Old index</param>
        private void Move(int newIndex, int oldIndex)
        {
            if (oldIndex >= 0)
            {
                // Events are paused so the remove and insert do not report separately. One
                // ItemMoved event is raised afterwards.
                this.RaiseListChangedEvents = false;
                T item = this[oldIndex];
                this.RemoveAt(oldIndex);
                this.Insert(newIndex, item);

                this.RaiseListChangedEvents = true;
                this.OnListChanged(new ListChangedEventArgs(ListChangedType.ItemMoved, newIndex, oldIndex));
            }
            else
            {
                // Only a negative old index is checked here. Other out-of-range indexes fail
                // inside RemoveAt.
                throw new IndexOutOfRangeException(Resources.MoveItemUpFailed);
            }
        }

        /// <summary>
        /// Gets the delegate to create instances of the items of this list.
        /// </summary>
        [XmlIgnore]
        public NewInstance CreateChildInstance
        {
            get { return m_CreateChildInstance; }
        }

        #endregion

        #region Nested classes

        /// <summary>
        /// Delegate used to create instances of the items of this list.
        /// </summary>
        public delegate T NewInstance();

        #endregion
    }

    /// <summary>
    /// Memento implementation of a SortableMementoList
    /// </summary>
    /// <remarks>
    /// Its public default constructor is mandatory to support
    /// correct undo/redo operations.
    /// </remarks>
    internal class SortableMementoListMemento<T> : MementoBase where T : IComparable, IMementoSupporter
    {
        private readonly List<IMemento> m_ItemMementos = new List<IMemento>();

        public SortableMementoListMemento()
        {}

        public SortableMementoListMemento(SortedBindingList<T> advancedList)
        {
            this.SetState(advancedList);
        }

        public void SetState(SortedBindingList<T> advancedList)
        {
            if (advancedList != null)
            {
                // Snapshots replace, never accumulate.
                m_ItemMementos.Clear();
                foreach (T instance in advancedList)
                {
                    m_ItemMementos.Add(instance.Memento);
                }
            }
        }

        /// <summary>
        /// Sets the state of an existing list to the memento state
        /// </summary>
        public void GetState(SortableMementoList<T> advancedList)
        {
            // Clear and Add raise ListChanged, so a list that is recording logs the whole restore.
            advancedList.Clear();
            foreach (IMemento itemMemento in m_ItemMementos)
            {
                // Children are created through the list's factory when one exists, otherwise
                // through T's public parameterless constructor.
                T child = advancedList.CreateChildInstance != null ? advancedList.CreateChildInstance() : Activator.CreateInstance<T>();
                child.Memento = itemMemento;
                advancedList.Add(child);
            }
        }

        /// <summary>
        /// Returns the type of the SavedType in the memento (SortableMementoList).
        /// </summary>
        public override Type SavedType
        {
            get { return typeof(SortedBindingList<T>); }
        }
    }

    /// <summary>
    /// Structure used to contain single list changes.
    /// </summary>
    public class ListChangedRecordEntry<T>
    {
        private readonly ListChangedEventArgs m_ListChangedEventArgs;
        private readonly T m_Tag;

        public ListChangedRecordEntry(ListChangedEventArgs listChangedEventArgs)
        {
            this.m_ListChangedEventArgs = listChangedEventArgs;
        }

        public ListChangedRecordEntry(ListChangedEventArgs listChangedEventArgs, T tag)
            : this(listChangedEventArgs)
        {
            this.m_Tag = tag;
        }

        public ListChangedEventArgs ListChangedEventArgs
        {
            get
            {
                return this.m_ListChangedEventArgs;
            }
        }

        public T Tag
        {
            get
            {
                return this.m_Tag;
            }
        }
    }
}
