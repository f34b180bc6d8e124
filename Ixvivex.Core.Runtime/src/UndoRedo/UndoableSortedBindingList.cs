/*
 * A sorted binding list that records insertions, removals and clears the same way as
 * UndoableBindingList, and also records sorts. A sort becomes one action holding the item order
 * before and after the sort, together with a property action that restores the previous sort
 * direction. Both sort entry points are overridden to run through RecordSortChanges, which reaches
 * the base sort through private helpers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Ixvivex.Core.Utilities.Collections;

namespace Ixvivex.Core.Runtime.UndoRedo
{
	public class UndoableSortedBindingList<T> : SortedBindingList<T>, IUndoableList<T> where T : IComparable
	{
		private readonly IUndoRedoManager m_UndoRedoManager;

		public UndoableSortedBindingList(IUndoRedoManager undoRedoManager)
		{
			if (undoRedoManager == null)
				throw new ArgumentNullException("undoRedoManager");

			m_UndoRedoManager = undoRedoManager;
		}

		public UndoableSortedBindingList(IUndoRedoManager undoRedoManager, IList<T> list)
			: base(list)
		{
			if (undoRedoManager == null)
				throw new ArgumentNullException("undoRedoManager");

			m_UndoRedoManager = undoRedoManager;
		}

		protected override void InsertItem(int index, T item)
		{
			if (CanAddUndoRedoAction)
			{
				var listInsertUndoableAction = new ListInsertItemUndoRedoAction<T>(this, index, item);
				m_UndoRedoManager.AddUndoRedoAction(listInsertUndoableAction);
			}

			base.InsertItem(index, item);
		}

		protected override void RemoveItem(int index)
		{
			// Read before the check and before removal, so the action gets the item that was at
			// index.
			var removedItem = this[index];
			if (CanAddUndoRedoAction)
			{
				var listRemoveUndoRedoAction = new ListRemoveItemUndoRedoAction<T>(this, index, removedItem);
				m_UndoRedoManager.AddUndoRedoAction(listRemoveUndoRedoAction);
			}

			base.RemoveItem(index);
		}

		protected override void ClearItems()
		{
			if (CanAddUndoRedoAction)
			{
				var listClearItemsUndoRedoAction = new ListClearItemsUndoRedoAction<T>(this);
				m_UndoRedoManager.AddUndoRedoAction(listClearItemsUndoRedoAction);
			}

			base.ClearItems();
		}
		
		void IUndoableList<T>.Clear()
		{
			Items.Clear();
		}

		void IUndoableList<T>.RemoveItemAt(int index)
		{
			base.RemoveItem(index);
		}

		void IUndoableList<T>.InsertOrAppendItem(int index, T item)
		{
			// An index at or past the end becomes an append instead of an insert.
			if (index >= Items.Count)
				base.Add(item);
			else
				base.InsertItem(index, item);
		}

		protected override void ApplySortCore(PropertyDescriptor prop, ListSortDirection direction)
		{	
			RecordSortChanges(() => ApplySortCoreBase(prop, direction));
		}

		private void ApplySortCoreBase(PropertyDescriptor prop, ListSortDirection direction)
		{
			// Calls the base version, so the override is not entered again.
			base.ApplySortCore(prop, direction);
		}

		public override void Sort(ListSortDirection sortDirection)
		{
			RecordSortChanges(() => SortBase(sortDirection));
		}

		private void SortBase(ListSortDirection sortDirection)
		{
			base.Sort(sortDirection);
		}

		private void RecordSortChanges(Action sortAction)
		{
			// An empty list is left as is: the sort is not run and nothing is recorded.
			if (Items.Count == 0)
				return;

			ListIndexChanges<T> indexChangesBefore = null;

			// The direction before the sort, kept so the direction change can be undone.
			var currentSortDirection = m_ListSortDirection;
			
			if (CanAddUndoRedoAction)
				indexChangesBefore = new ListIndexChanges<T>(Items);

			sortAction();
			
			// Checked again after the sort. When false, no action is built and the null snapshot
			// is never used.
			if (CanAddUndoRedoAction == false)
				return;

			// Adds the order after the sort to the earlier snapshot, so it holds both orders.
			indexChangesBefore.StoreIndexChanges(Items);
			// The property action switches m_ListSortDirection between the old and new value, e.g.
			// Ascending before and Descending after.
			var sortListIndexChangesUndoRedoParameter = new SortedListIndexChangesUndoRedoParameter<T>(indexChangesBefore, new UndoRedoPropertyAction<ListSortDirection>(currentSortDirection, m_ListSortDirection, v => m_ListSortDirection = v));
			var listSortUndoRedoUndoableAction = new ListSortUndoRedoAction<T>(this, sortListIndexChangesUndoRedoParameter);
			m_UndoRedoManager.AddUndoRedoAction(listSortUndoRedoUndoableAction);
		}

		private bool CanAddUndoRedoAction
		{
			get
			{
				return m_UndoRedoManager.Enabled && m_UndoRedoManager.UndoRedoInProgress == false;
			}
		}

		bool IUndoableList<T>.RaiseListChangedEvents
		{
			get { return RaiseListChangedEvents; }
			set { RaiseListChangedEvents = value; }
		}
	}
}
