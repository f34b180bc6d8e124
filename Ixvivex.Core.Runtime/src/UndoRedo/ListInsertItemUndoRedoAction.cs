/*
 * Records inserting one value at a position of an undoable list. Redo inserts the value at the
 * recorded index and undo removes the item at that index, both with the list's change
 * notifications switched off and then restored to their previous setting. Filters match the list
 * by reference, and Owner can be overridden to change what is reported for synchronization and
 * display.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ixvivex.Core.Runtime.UndoRedo
{
    public class ListInsertItemUndoRedoAction<T> : IUndoRedoAction
    {
        private readonly IUndoableList<T> m_List;
        private readonly int m_Index;
        private readonly T m_Value;
        private readonly ISyncable m_Syncable;

        public ListInsertItemUndoRedoAction(IUndoableList<T> list, int index, T value)
        {
            if (list == null)
                throw new ArgumentNullException("list");
            // Only negative indices are rejected here; the upper bound is checked when undoing.
            if (index < 0) 
                throw new ArgumentException("Index smaller than 0 not allowed.");

            m_List = list;
            m_Index = index;
            m_Value = value;
        }

        public ListInsertItemUndoRedoAction(IUndoableList<T> list, int index, T value, ISyncable syncable)
            : this(list, index, value)
        {
            if (syncable == null)
                throw new ArgumentNullException("syncable");

            m_Syncable = syncable;
        }

        public virtual void Undo()
        {
            bool previousListChangedEvents = UpdateRaiseListChangedEvents(false);

            // With index 3 on a list of 3 elements, Count() is 3, 3 <= 3 holds, and the undo
            // throws.
            if (m_List.Count() <= m_Index)
            {
                throw new InvalidOperationException(string.Format("Failed to undo insertion of item '{0}' in list. Index of item was {1}, but list contains just {2} elements", Value, m_Index, List.Count()));
            }
            
            // Removal is by position, so whatever item sits at the index is removed.
            m_List.RemoveItemAt(m_Index);

            UpdateRaiseListChangedEvents(previousListChangedEvents);
        }

        public virtual void Redo()
        {
            bool previousListChangedEvents = UpdateRaiseListChangedEvents(false);

            m_List.InsertOrAppendItem(m_Index, m_Value);

            UpdateRaiseListChangedEvents(previousListChangedEvents);
        }


        public virtual bool Matches(object filterObject)
        {
            return ReferenceEquals(m_List, filterObject);
        }

        public IEnumerable<ISyncable> Syncable
        {
            get
            {
                // The passed syncable is yielded first, then Owner if it implements ISyncable.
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

        /// <summary>
        /// Overriding Owner changes Syncable and ToString, but Matches still compares against the
        /// list.
        /// </summary>
        protected virtual Object Owner
        {
            get { return m_List; }
        }

        protected T Value
        {
            get { return m_Value; }
        }

        protected IUndoableList<T> List
        {
            get { return m_List; }
        }

        public override string ToString()
        {
            return String.Format("Insert '{0}' at index {1} on '{2}'", m_Value, m_Index, Owner);
        }
    }
}
