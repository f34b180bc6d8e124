/*
 * Records clearing an undoable list as a reversible step. The constructor copies the current
 * items, redo clears the list, and undo inserts the copied items back at indices 0 up to count
 * minus one. Both directions switch the list's change notifications off while they work and then
 * restore the previous setting.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Ixvivex.Core.Runtime.UndoRedo
{
    [DebuggerDisplay("List:{m_List}; Items#:{m_Items.Count}; Syncable:{m_Syncable}")]
    public class ListClearItemsUndoRedoAction<T> : IUndoRedoAction
    {
        private readonly IUndoableList<T> m_List;
        private readonly ISyncable m_Syncable;
        private readonly IList<T> m_Items;

        public ListClearItemsUndoRedoAction(IUndoableList<T> list)
        {
            if (list == null)
                throw new ArgumentNullException("list");

            m_List = list;
            // The snapshot is fixed at construction; built on an already empty list, undo restores
            // nothing.
            m_Items = new List<T>(m_List);
        }

        public ListClearItemsUndoRedoAction(IUndoableList<T> list, ISyncable syncable)
            : this(list)
        {
            if (syncable == null)
                throw new ArgumentNullException("syncable");

            m_Syncable = syncable;
        }

        public void Undo()
        {
            var previousListChangedEvents = UpdateRaiseListChangedEvents(false);
            // A snapshot of a, b, c is reinserted at 0, 1 and 2 of the cleared list, which gives
            // back a, b, c in order.
            for (int i = 0; i < m_Items.Count; i++)
            {
                m_List.InsertOrAppendItem(i, m_Items[i]);
            }
            UpdateRaiseListChangedEvents(previousListChangedEvents);
        }

        public void Redo()
        {
            var previousListChangedEvents = UpdateRaiseListChangedEvents(false);
            m_List.Clear();
            UpdateRaiseListChangedEvents(previousListChangedEvents);
        }

        public IEnumerable<ISyncable> Syncable
        {
            get
            {
                // The passed syncable comes first, then the list itself if it implements
                // ISyncable.
                if (m_Syncable != null)
                    yield return m_Syncable;

                var syncableList = Owner as ISyncable;
                if (syncableList != null)
                    yield return syncableList;
            }
        }

        protected IList<T> Items
        {
            get { return m_Items; }
        }

        protected IUndoableList<T> Owner
        {
            get { return m_List; }
        }

        public virtual bool Matches(Object filterObject)
        {
            return ReferenceEquals(filterObject, m_List);
        }

        /// <summary>
        /// Returns the previous setting so the caller can restore it afterwards.
        /// </summary>
        private bool UpdateRaiseListChangedEvents(bool raiseEvents)
        {
            var listChangedEvents = m_List.RaiseListChangedEvents;
            m_List.RaiseListChangedEvents = raiseEvents;
            return listChangedEvents;
        }

        public override string ToString()
        {
            return String.Format("Clear items #{0} on '{1}'", m_Items.Count, m_List);
        }
    }
}
