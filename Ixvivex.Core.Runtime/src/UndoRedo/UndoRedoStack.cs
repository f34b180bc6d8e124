using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Ixvivex.Core.Runtime.UndoRedo
{
    /// <summary>
    /// Single UndoRedoActionStack
    /// </summary>
    [DebuggerDisplay("Tx={Transaction}; Stack#={m_UndoRedoStack.Count}")]
    public class UndoRedoStack : IUndoRedoStack
    {
        readonly ITransaction m_Transaction;
        readonly ISuspendable m_SuspendableUndoRedoManager;
        /// <summary>
        /// Actions are kept oldest first; Stack reverses them for undo.
        /// </summary>
        readonly List<IUndoRedoAction> m_UndoRedoStack = new List<IUndoRedoAction>();

        /// <summary>
        /// Initializes a new instance of the <see cref="T:UndoRedoStack" /> class.
        /// </summary>
        /// <param name="transaction">The transaction.</param>
        /// <param name="undoRedoManager">The undo redo manager.</param>
        /// <exception cref="T:ArgumentNullException">
        /// transaction
        /// or
        /// undoRedoManager
        /// </exception>
        public UndoRedoStack(ITransaction transaction, IUndoRedoManager undoRedoManager)
        {
            if (transaction == null)
            {
                throw new ArgumentNullException("transaction");
            }
            if (undoRedoManager == null)
            {
                throw new ArgumentNullException("undoRedoManager");
            }

            m_Transaction = transaction;
            m_SuspendableUndoRedoManager = undoRedoManager;
        }

        /// <summary>
        /// Adds the specified undo redo action.
        /// </summary>
        /// <param name="undoRedoAction">The undo redo action to add.</param>
        public void Add(IUndoRedoAction undoRedoAction)
        {
            if (undoRedoAction == null)
            {
                throw new ArgumentNullException("undoRedoAction");
            }

            // While the manager is suspended, added actions are dropped silently.
            if (m_SuspendableUndoRedoManager.Suspended)
            {
                return;
            }

            AddUndoRedoActionCore(undoRedoAction, m_UndoRedoStack);
        }

        /// <summary>
        /// Adds the Undo Redo Action Core.
        /// </summary>
        /// <param name="action">The action.</param>
        /// <param name="undoRedoStack">The undo redo stack.</param>
        protected virtual void AddUndoRedoActionCore(IUndoRedoAction action,
                                                     IList<IUndoRedoAction> undoRedoStack)
        {
            undoRedoStack.Add(action);
        }

        /// <summary>
        /// Removes the specified action.
        /// </summary>
        /// <param name="undoRedoAction">The action.</param>
        public bool Remove(IUndoRedoAction undoRedoAction)
        {
            if (undoRedoAction == null)
            {
                throw new ArgumentNullException("undoRedoAction");
            }
            return m_UndoRedoStack.Remove(undoRedoAction);
        }

        /// <summary>
        /// Clears this instance.
        /// </summary>
        public void Clear()
        {
            m_UndoRedoStack.Clear();
        }

        /// <summary>
        /// Gets the undo redo stack.
        /// </summary>
        /// <value>The undo redo stack.</value>
        public IEnumerable<IUndoRedoAction> Stack
        {
            // Newest first, so Undo reverts changes in the opposite order to how they were made.
            get { return m_UndoRedoStack.Reverse<IUndoRedoAction>(); }
        }

        /// <summary>
        /// Gets the connected transaction.
        /// </summary>
        /// <value>The transaction.</value>
        public ITransaction Transaction
        {
            get { return m_Transaction; }
        }

        /// <summary>
        /// Gets the undo redo stack count.
        /// </summary>
        /// <value>The count.</value>
        public int Count
        {
            get { return m_UndoRedoStack.Count; }
        }

        /// <summary>
        /// Undoes this action.
        /// </summary>
        public void Undo()
        {
            // Both Undo and Redo do nothing for an aborted transaction.
            if (m_Transaction.TransactionInfo.State != TransactionState.Aborted)
            {
                foreach (IUndoRedoAction action in Stack)
                {
                    action.Undo();
                }
            }
        }

        /// <summary>
        /// Redoes this action.
        /// </summary>
        public void Redo()
        {
            if (m_Transaction.TransactionInfo.State != TransactionState.Aborted)
            {
                // Redo replays the list oldest first, the order the changes were made in.
                foreach (IUndoRedoAction action in m_UndoRedoStack)
                {
                    action.Redo();
                }
            }
        }

        /// <summary>
        /// Matcheses an undo redo action with a specified filter object.
        /// </summary>
        /// <param name="filterObject">The filter object.</param>
        /// <returns>
        /// <see langword="true" /> if matching; otherwise, <see langword="false" />.
        /// </returns>
        public bool Matches(object filterObject)
        {
            // A stack never matches by itself; only its contents are filtered through
            // RemoveMatching.
            return false;
        }

        /// <summary>
        /// Gets the syncable.
        /// </summary>
        public IEnumerable<ISyncable> Syncable
        {
            get { return m_UndoRedoStack.SelectMany(s => s.Syncable).Distinct(); }
        }

        /// <summary>
        /// Removes undo redo actions matching filterObjects.
        /// </summary>
        /// <param name="filterObjects">The filter objects.</param>
        public void RemoveMatching(IEnumerable<object> filterObjects)
        {
            // The filter is materialized once so it can be enumerated again for each nested stack
            // and each filter object.
            IList<object> objectsToRemove = filterObjects.ToList();
            // Nested stacks are cleaned first; the stack objects themselves never match, so they
            // are kept even when emptied.
            foreach (var stack in m_UndoRedoStack.OfType<IUndoRedoStack>())
            {
                stack.RemoveMatching(objectsToRemove);
            }
            foreach (object item in objectsToRemove)
            {
                // we need this additional copy since we cannot remove items 
                // while enumerating over item.
                foreach (var itemToRemove in m_UndoRedoStack.ToArray())
                {
                    if (itemToRemove.Matches(item))
                    {
                        m_UndoRedoStack.Remove(itemToRemove);
                    }
                }
            }
        }

        /// <summary>
        /// Returns a <see cref="string"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="string"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return string.Format("{0}; Items={1}", Transaction, m_UndoRedoStack.Count);
        }
    }
}
