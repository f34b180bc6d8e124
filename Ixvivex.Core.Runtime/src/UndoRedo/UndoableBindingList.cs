/*
 * A binding list that records an undo/redo action for each insert, removal and clear, before
 * making the change. Recording happens only while the manager is enabled and no undo or redo is
 * running. The explicit IUndoableList members change items through the base class or the raw Items
 * list, so their removals and clears skip the recording overrides.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Ixvivex.Core.Runtime.UndoRedo
{
	public class UndoableBindingList<T> : BindingList<T>, IUndoableList<T>
	{
		private readonly IUndoRedoManager m_UndoRedoManager;

		public UndoableBindingList(IUndoRedoManager undoRedoManager)
		{
			if (undoRedoManager == null)
				throw new ArgumentNullException("undoRedoManager");

			m_UndoRedoManager = undoRedoManager;
		}

		public UndoableBindingList(IUndoRedoManager undoRedoManager, IList<T> list)
			: base(list)
		{
			m_UndoRedoManager = undoRedoManager;
		}

		void IUndoableList<T>.RemoveItemAt(int index)
		{
			base.RemoveItem(index);
		}

		/// <summary>
		/// An index at or past the end becomes an append. Add passes through the overridden
		/// InsertItem, so whether that append is recorded depends on CanAddUndoRedoAction.
		/// </summary>
		void IUndoableList<T>.InsertOrAppendItem(int index, T item)
		{
			if (index >= Items.Count)
				base.Add(item);
			else
				base.InsertItem(index, item);
		}

		void IUndoableList<T>.Clear()
		{
			// Clears the underlying Items directly, which skips ClearItems, raises no ListChanged
			// event and records nothing.
			Items.Clear();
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

		protected override void ClearItems()
		{
			if (CanAddUndoRedoAction)
			{
				var listClearItemsUndoRedoAction = new ListClearItemsUndoRedoAction<T>(this);
				m_UndoRedoManager.AddUndoRedoAction(listClearItemsUndoRedoAction);
			}

			base.ClearItems();
		}

		protected override void RemoveItem(int index)
		{
			if (CanAddUndoRedoAction)
			{
				// The item is read before the base removes it, so the action holds what was at
				// index.
				var removedItem = base[index];
				var listRemoveUndoRedoAction = new ListRemoveItemUndoRedoAction<T>(this, index, removedItem);
				m_UndoRedoManager.AddUndoRedoAction(listRemoveUndoRedoAction);
			}

			base.RemoveItem(index);
		}

		private bool CanAddUndoRedoAction
		{
			get
			{
				// False while undo or redo is running, so changes made by replaying are not
				// recorded again.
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
