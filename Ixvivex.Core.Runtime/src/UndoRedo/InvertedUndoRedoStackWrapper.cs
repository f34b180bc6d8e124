/*
 * Wraps an undo/redo stack so that its undo and redo are swapped, while every other member
 * forwards unchanged to the wrapped stack. Because it is also an action, the wrapper can sit on
 * another stack in place of the stack it wraps. UnWrap hands the inner stack back and nulls the
 * field, so the wrapper must not be used afterwards: every forwarding member dereferences that
 * field.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Ixvivex.Core.Runtime.UndoRedo
{
    [DebuggerDisplay("Unwrapped={m_Stack==null}")]
    public class InvertedUndoRedoStackWrapper : IUndoRedoStack, IUndoRedoAction
    {
        private IUndoRedoStack m_Stack;

        public InvertedUndoRedoStackWrapper(IUndoRedoStack stack)
        {
            if (stack == null)
                throw new ArgumentNullException("stack");

            m_Stack = stack;
        }

        /// <summary>
        /// Clearing the field makes a second call throw InvalidOperationException, so the inner
        /// stack is handed out only once.
        /// </summary>
        public IUndoRedoStack UnWrap()
        {
            if (m_Stack == null)
                throw new InvalidOperationException("Stack already unwrapped");

            var unwrappedStack = m_Stack;
            
            m_Stack = null;

            return unwrappedStack;
        }

        public void Undo()
        {
            // Undoing the wrapper redoes the inner stack, and redoing it undoes the inner stack.
            m_Stack.Redo();
        }

        public void Redo()
        {
            m_Stack.Undo();
        }

        public IEnumerable<ISyncable> Syncable
        {
            get { return m_Stack.Syncable; }
        }

        public bool Matches(object filterObject)
        {
            return m_Stack.Matches(filterObject);
        }

        public void Add(IUndoRedoAction undoRedoAction)
        {
            m_Stack.Add(undoRedoAction);
        }

        public bool Remove(IUndoRedoAction undoRedoAction)
        {
            return m_Stack.Remove(undoRedoAction);
        }

        public void Clear()
        {
            m_Stack.Clear();
        }

        public ITransaction Transaction
        {
            get { return m_Stack.Transaction; }
        }

        public IEnumerable<IUndoRedoAction> Stack
        {
            get { return m_Stack.Stack; }
        }

        internal IUndoRedoStack WrappedStack
        {
            get { return m_Stack; }
        }

        public int Count
        {
            get { return m_Stack.Count; }
        }

        public void RemoveMatching(IEnumerable<Object> filterObjects)
        {
            m_Stack.RemoveMatching(filterObjects);
        }

        public override string ToString()
        {
            return String.Format("InvertedUndoRedoStack. Wrapped stack: {0}, Items: {1}", m_Stack, m_Stack.Count);
        }
    }
}
