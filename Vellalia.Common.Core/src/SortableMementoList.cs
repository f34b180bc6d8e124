/*
 * A sorted binding list of memento-capable items. The list itself can be saved and restored
 * through a memento, and it can record its ListChanged events to replay them on another list.
 * While RecordChanges is on, each event is stored together with the item it concerns.
 * ApplyRecordedChanges repeats another list's recording on this one as inserts, removals, moves,
 * memento copies and clears.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

using Vellalia.Common.Core.Collections;
using Vellalia.Common.Core.Memento;
using Vellalia.Common.Properties;

namespace Vellalia.Common.Core
{
    public class SortableMementoList<T> : SortedBindingList<T>, IMementoSupporter
        where T : IMementoSupporter, IComparable
    {
        #region Declarations

        private bool m_RecordChanges;
        private List<ListChangedRecordEntry<T>> m_RecordedChanges;

        public delegate T NewInstance();
        /// <summary>
        /// The factory is only handed out through CreateChildInstance; this class never calls it.
        /// </summary>
        private readonly NewInstance m_CreateChildInstance;

        #endregion

        #region Constructors

        public SortableMementoList()
        {
        }

        public SortableMementoList(NewInstance createInstanceDelegate)
        {
            m_CreateChildInstance = createInstanceDelegate;
        }

        public SortableMementoList(IList<T> list)
            : base(list)
        {
        }

        public SortableMementoList(IList<T> list, NewInstance createInstanceDelegate)
            : base(list)
        {
            m_CreateChildInstance = createInstanceDelegate;
        }
        #endregion

        public IMemento Memento
        {
            // Each read builds a new memento from the current contents. Assigning one restores the
            // list through the memento's GetState. A NullMemento is ignored, and any other memento
            // type makes the cast throw InvalidCastException.
            get { return new SortableMementoListMemento<T>(this); }

            set
            {
                if (!(value is NullMemento))
                {
                    ((SortableMementoListMemento<T>)value).GetState(this);
                }
            }
        }

        public bool RecordChanges
        {
            get { return m_RecordChanges; }

            set
            {
                // Turning recording on starts a new, empty record and subscribes to ListChanged.
                // Turning it off unsubscribes but keeps the record, so GetRecordedChanges still
                // returns it. Setting the current value again does nothing, so the record is kept.
                if (m_RecordChanges != value)
                {
                    if (m_RecordChanges)
                    {
                        ListChanged -= this.AdvancedList_ListChanged;
                    }

                    m_RecordChanges = value;

                    if (m_RecordChanges)
                    {
                        m_RecordedChanges = new List<ListChangedRecordEntry<T>>();
                        ListChanged += this.AdvancedList_ListChanged;
                    }
                }
            }
        }

        private void AdvancedList_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (m_RecordedChanges != null && m_RecordChanges)
            {
                // A Reset is recorded only when it emptied the list, as Clear does; the Reset of a
                // sort keeps the items, so replaying it as Clear would lose them.
                if (e.ListChangedType == ListChangedType.Reset && Count > 0)
                {
                    return;
                }

                // Deleted and Reset entries carry no item, because a deleted item is no longer at
                // NewIndex. Added, moved and changed entries store the item now at NewIndex.
                T tag = default(T);

                if (e.ListChangedType == ListChangedType.ItemAdded
                 || e.ListChangedType == ListChangedType.ItemMoved
                 || e.ListChangedType == ListChangedType.ItemChanged)
                {
                    tag = this[e.NewIndex];
                }

                m_RecordedChanges.Add(new ListChangedRecordEntry<T>(e, tag));
            }
        }

        public ReadOnlyCollection<ListChangedRecordEntry<T>> GetRecordedChanges()
        {
            // Null until RecordChanges has been turned on once. After that it is a read-only view
            // of the live record, which keeps growing while recording is on.
            return m_RecordedChanges == null ? null : m_RecordedChanges.AsReadOnly();
        }

        /// <summary>
        /// Replays changedList's record in order with the recorded indices, so each step acts on
        /// the positions left by the steps before it.
        /// </summary>
        public void ApplyRecordedChanges(SortableMementoList<T> changedList)
        {
            IList<ListChangedRecordEntry<T>> recordedChanges = changedList.GetRecordedChanges();

            if (recordedChanges != null)
            {
                foreach (ListChangedRecordEntry<T> entry in recordedChanges)
                {
                    if (entry.ListChangedEventArgs != null)
                    {
                        switch (entry.ListChangedEventArgs.ListChangedType)
                        {
                            case ListChangedType.ItemAdded:
                                Insert(entry.ListChangedEventArgs.NewIndex, entry.Tag);
                                break;

                            case ListChangedType.ItemChanged:
                                {
                                    int index = entry.ListChangedEventArgs.NewIndex;
                                    // The existing item keeps its identity and takes on the state
                                    // of the recorded item through its memento.
                                    Change(this[index], entry.Tag);
                                }
                                break;

                            case ListChangedType.ItemDeleted:
                                this.RemoveAt(entry.ListChangedEventArgs.NewIndex);
                                break;

                            case ListChangedType.ItemMoved:
                                // Moves the item at the recorded OldIndex to NewIndex, as in the
                                // original list.
                                Move(entry.ListChangedEventArgs.NewIndex, entry.ListChangedEventArgs.OldIndex);
                                break;

                            case ListChangedType.Reset:
                                // Only Resets that left the original list empty were recorded, so
                                // Clear reproduces them.
                                Clear();
                                break;
                        }
                    }
                }
            }
        }

        private static void Change(T originalItem, T changedItem)
        {
            originalItem.Memento = changedItem.Memento;
        }

        private void Move(int newIndex, int oldIndex)
        {
            if (oldIndex >= 0)
            {
                // Events are switched off for the remove and the insert, so binders see one
                // ItemMoved instead of a delete and an add. Example: on [a, b, c], Move(0, 2)
                // takes c, leaves [a, b], then gives [c, a, b] and raises ItemMoved(0, 2).
                RaiseListChangedEvents = false;
                T item = this[oldIndex];
                this.RemoveAt(oldIndex);
                Insert(newIndex, item);
                RaiseListChangedEvents = true;
                OnListChanged(new ListChangedEventArgs(ListChangedType.ItemMoved, newIndex, oldIndex));
            }
            else
            {
                // A negative old index has no item to move. The message text comes from the
                // resources.
                throw new IndexOutOfRangeException(Resources.MoveItemUpFailed);
            }
        }

        public NewInstance CreateChildInstance
        {
            get { return m_CreateChildInstance; }
        }
    }
}
