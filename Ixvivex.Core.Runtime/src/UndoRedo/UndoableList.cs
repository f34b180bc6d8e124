/*
 * Wraps a plain IList<T>: reads pass straight through, and each add, insert, removal, clear and
 * indexed assignment records an undo/redo action. Unlike the binding lists, the change is made
 * first and recorded afterwards. Clear is the exception: it records while the items are still
 * present. The explicit IUndoableList members act on the wrapped list directly and never record.
 * The list given to the second constructor is used as is, so whoever holds it sees every change.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Ixvivex.Core.Runtime.UndoRedo
{
	public class UndoableList<T> : IList<T>, IUndoableList<T>
	{
		private readonly IUndoRedoManager m_UndoRedoManager;
		private readonly IList<T> m_List;

		public UndoableList(IUndoRedoManager undoRedoManager)
		{
			if (undoRedoManager == null)
				throw new ArgumentNullException("undoRedoManager");

			m_UndoRedoManager = undoRedoManager;
			m_List = new List<T>();
		}

		/// <summary>
		/// Chains to the first constructor for the manager check. The empty list created there is
		/// then replaced by the given one.
		/// </summary>
		public UndoableList(IUndoRedoManager undoRedoManager, IList<T> list)
			: this(undoRedoManager)
		{
			if (list == null)
				throw new ArgumentNullException("list");

			m_List = list;
		}

		public void Add(T item)
		{
			m_List.Add(item);

			if (CanAddUndoRedoAction)
			{
				// The index is looked up after adding. Add appends, so the item just added is
				// at the last position.
				var itemIndex = m_List.Count - 1;
				var listInsertUndoableAction = new ListInsertItemUndoRedoAction<T>(this, itemIndex, item);
				m_UndoRedoManager.AddUndoRedoAction(listInsertUndoableAction);
			}
		}

		public void Clear()
		{
			if (CanAddUndoRedoAction)
			{
				var listClearItemsUndoRedoAction = new ListClearItemsUndoRedoAction<T>(this);
				m_UndoRedoManager.AddUndoRedoAction(listClearItemsUndoRedoAction);
			}
			
			m_List.Clear();
		}

		public bool Contains(T item)
		{
			return m_List.Contains(item);
		}

		public void CopyTo(T[] array, int arrayIndex)
		{
			m_List.CopyTo(array, arrayIndex);
		}

		public bool Remove(T item)
		{
			// The index is taken before removal, while the item can still be found. IndexOf and
			// Remove both act on the first equal item, so they agree. Nothing is recorded when the
			// item was not present.
			var index = IndexOf(item);
			var removed = m_List.Remove(item);

			if (removed && CanAddUndoRedoAction)
			{
				var listRemoveUndoRedoAction = new ListRemoveItemUndoRedoAction<T>(this, index, item);
				m_UndoRedoManager.AddUndoRedoAction(listRemoveUndoRedoAction);
			}
			
			return removed;
		}

		public int Count
		{
			get { return m_List.Count; }
		}

		public bool IsReadOnly
		{
			get { return false; }
		}

		public int IndexOf(T item)
		{
			return m_List.IndexOf(item);
		}

		public void Insert(int index, T item)
		{
			m_List.Insert(index, item);

			if (CanAddUndoRedoAction)
			{
				var listInsertUndoableAction = new ListInsertItemUndoRedoAction<T>(this, index, item);
				m_UndoRedoManager.AddUndoRedoAction(listInsertUndoableAction);
			}
		}

		public void RemoveAt(int index)
		{
			// Read before removing, so the action knows which item to restore.
			var removedItem = m_List[index];
			m_List.RemoveAt(index);

			if (CanAddUndoRedoAction)
			{
				var listRemoveUndoRedoAction = new ListRemoveItemUndoRedoAction<T>(this, index, removedItem);
				m_UndoRedoManager.AddUndoRedoAction(listRemoveUndoRedoAction);
			}
		}

		public T this[int index]
		{
			get { return m_List[index]; }
			set
			{
				// The old value is read first. The recorded action writes back through a closure
				// over index, so undo and redo always target that position. Example: setting [2]
				// from "a" to "b" records an action that sets [2] back to "a".
				var oldValue = m_List[index];
				m_List[index] = value;

				if (CanAddUndoRedoAction)
				{
					var newValue = value;
					var undoRedoPropertyAction = new UndoRedoPropertyAction<T>(oldValue, newValue, v => m_List[index] = v);
					m_UndoRedoManager.AddUndoRedoAction(undoRedoPropertyAction);
				}
			}
		}

		int IUndoableList<T>.Count
		{
			get { return Count; }
		}

		void IUndoableList<T>.RemoveItemAt(int index)
		{
			m_List.RemoveAt(index);
		}

		void IUndoableList<T>.InsertOrAppendItem(int index, T item)
		{
			m_List.Insert(index, item);
		}

		/// <summary>
		/// A plain list raises no change events, so this always reads false and ignores
		/// assignments.
		/// </summary>
		bool IUndoableList<T>.RaiseListChangedEvents
		{
			get { return false; }
			set { return; }
		}

		void IUndoableList<T>.Clear()
		{
			m_List.Clear();
		}

		T IUndoableList<T>.this[int index]
		{
			get { return m_List[index]; }
			set { m_List[index] = value; }
		}

		public IEnumerator<T> GetEnumerator()
		{
			return m_List.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		private bool CanAddUndoRedoAction
		{
			get
			{
				// Same test as in the binding lists: nothing is recorded while undo or redo is in
				// progress.
				return m_UndoRedoManager.Enabled && m_UndoRedoManager.UndoRedoInProgress == false;
			}
		}
	}
}
