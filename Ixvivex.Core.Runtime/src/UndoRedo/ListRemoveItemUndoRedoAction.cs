/*
 * Records removing one value from a position of an undoable list. Undo inserts the stored value
 * back at the recorded index and redo removes the item at that index, both with the list's change
 * notifications switched off and then restored to their previous setting. Filters match the list
 * by reference, and Syncable and Owner can be overridden by subclasses.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Ixvivex.Core.Runtime.UndoRedo
{
    [DebuggerDisplay("Owner:{Owner}; Index:{m_Index}; Value:{m_Value}; Syncable:{m_Syncable}")]
    public class ListRemoveItemUndoRedoAction<T> : IUndoRedoAction
    {
        protected readonly IUndoableList<T> m_List;
        private readonly int m_Index;
        protected readonly T m_Value;
        private readonly ISyncable m_Syncable;

        public ListRemoveItemUndoRedoAction(IUndoableList<T> list, int index, T value)
        {
            if (list == null)
                throw new ArgumentNullException("list");
            // Negative indices are rejected; the upper bound is left to the list.
            if (index < 0) 
                throw new ArgumentException("Index smaller than 0 not allowed.");

            m_List = list;
            m_Index = index;
            m_Value = value;
        }

        public ListRemoveItemUndoRedoAction(IUndoableList<T> list, int index, T value, ISyncable syncable) : this(list, index, value)
        {
            if (syncable == null)
                throw new ArgumentNullException("syncable");

            m_Syncable = syncable;
        }

        public virtual void Undo()
        {
            bool previousListChangedEvents = UpdateRaiseListChangedEvents(false);

            // Removing b at index 1 from a, b, c leaves a, c; inserting b at 1 gives back a, b, c.
            m_List.InsertOrAppendItem(m_Index, m_Value);

            UpdateRaiseListChangedEvents(previousListChangedEvents);
        }

        public virtual void Redo()
        {
            bool previousListChangedEvents = UpdateRaiseListChangedEvents(false);

            // Removal is by position, so the stored value is not compared with the item found
            // there.
            m_List.RemoveItemAt(m_Index);

            UpdateRaiseListChangedEvents(previousListChangedEvents);
        }

        public virtual bool Matches(object filterObject)
        {
            return ReferenceEquals(m_List, filterObject);
        }

        public virtual IEnumerable<ISyncable> Syncable
        {
            get
            {
                // The passed syncable comes first, then Owner if it implements ISyncable.
                if (m_Syncable != null)
                    yield return m_Syncable;

                var syncable = Owner as ISyncable;
                if (syncable != null)
                    yield return syncable;
            }
        }

        private bool UpdateRaiseListChangedEvents(bool raiseEvents)
        {
            var previousListChangedEvents = m_List.RaiseListChangedEvents;
            m_List.RaiseListChangedEvents = raiseEvents;
            return previousListChangedEvents;
        }

        public int Index
        {
            get { return m_Index; }
        }

        protected virtual Object Owner
        {
            get { return m_List; }
        }

        public override string ToString()
        {
            return String.Format("Remove '{0}' at index {1} on '{2}'", m_Value, m_Index, m_List);
        }
    }
}
