/*
 * Records a sort of an undoable list as per-position old and new items together with a separate
 * action for the sort direction. Undo reverts the direction action and writes each old item back
 * into its position, and redo replays the direction and writes each new item. Both switch list
 * notifications off while writing and end with them set to true, whatever the setting was before.
 * Only the passed syncable is reported; the list itself is not, unlike the other list actions.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Ixvivex.Core.Runtime.UndoRedo
{
    [DebuggerDisplay("Owner:{List}; ListIndexChanges#:{m_UndoRedoParameter.ListIndexChanges.Count}; Syncable:{m_Syncable}")]
    public class ListSortUndoRedoAction<T> : IUndoRedoAction
    {
        private readonly ISyncable m_Syncable;
        private readonly IUndoableList<T> m_List;
        private readonly SortedListIndexChangesUndoRedoParameter<T> m_UndoRedoParameter;

        public ListSortUndoRedoAction(IUndoableList<T> list, SortedListIndexChangesUndoRedoParameter<T> undoRedoParameter)
        {
            if (list == null)
                throw new ArgumentNullException("list");
            if (undoRedoParameter == null)
                throw new ArgumentNullException("undoRedoParameter");

            m_List = list;
            m_UndoRedoParameter = undoRedoParameter;
        }

        public ListSortUndoRedoAction(IUndoableList<T> list, SortedListIndexChangesUndoRedoParameter<T> undoRedoParameter, ISyncable syncable)
            : this(list, undoRedoParameter)
        {
            if (syncable == null)
                throw new ArgumentNullException("syncable");

            m_Syncable = syncable;
        }

        public void Undo()
        {
            m_List.RaiseListChangedEvents = false;

            // The direction is restored before the items are rewritten.
            UndoRedoParameter.UndoRedoListSortDirection.Undo();

            // Changes (old a, new c), (old b, new b), (old c, new a) make undo write a, b, c and
            // redo write c, b, a. Positions at or beyond the change count are left untouched.
            for (int i = 0; i < UndoRedoParameter.ListIndexChanges.Count; i++)
            {
                m_List[i] = UndoRedoParameter.ListIndexChanges[i].OldItem;
            }

            m_List.RaiseListChangedEvents = true;
        }

        public void Redo()
        {
            m_List.RaiseListChangedEvents = false;

            UndoRedoParameter.UndoRedoListSortDirection.Redo();

            for (int i = 0; i < UndoRedoParameter.ListIndexChanges.Count; i++)
            {
                m_List[i] = UndoRedoParameter.ListIndexChanges[i].NewItem;
            }

            m_List.RaiseListChangedEvents = true;
        }

        public IEnumerable<ISyncable> Syncable
        {
            get
            {
                if (m_Syncable != null)
                    yield return m_Syncable;
            }
        }

        protected SortedListIndexChangesUndoRedoParameter<T> UndoRedoParameter
        {
            get { return m_UndoRedoParameter; }
        }

        public bool Matches(object filterObject)
        {
            return ReferenceEquals(m_List, filterObject);
        }

        public override string ToString()
        {
            return string.Format("Sorted {0} items on '{1}'", m_UndoRedoParameter.ListIndexChanges.Count, m_List);
        }
    }

    /// <summary>
    /// Pairs the per-position item changes of a sort with the action that restores the sort
    /// direction; both are required.
    /// </summary>
    public class SortedListIndexChangesUndoRedoParameter<T>
    {
        private readonly ListIndexChanges<T> m_IndexChanges;
        private readonly IUndoRedoAction m_UndoRedoListSortDirection;

        public SortedListIndexChangesUndoRedoParameter(ListIndexChanges<T> listIndexChanges, IUndoRedoAction undoRedoListSortDirection)
        {
            if (listIndexChanges == null)
                throw new ArgumentNullException("listIndexChanges");
            if (undoRedoListSortDirection == null)
                throw new ArgumentNullException("undoRedoListSortDirection");

            m_IndexChanges = listIndexChanges;
            m_UndoRedoListSortDirection = undoRedoListSortDirection;
        }

        public IUndoRedoAction UndoRedoListSortDirection
        {
            get { return m_UndoRedoListSortDirection; }
        }

        public ListIndexChanges<T> ListIndexChanges
        {
            get { return m_IndexChanges; }
        }
    }
}
