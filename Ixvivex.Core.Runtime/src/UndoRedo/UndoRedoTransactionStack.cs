using System.Collections;
using System.Collections.Generic;

namespace Ixvivex.Core.Runtime.UndoRedo
{
    /// <summary>
    /// Undo redo action stack.
    /// </summary>
    public class UndoRedoTransactionStack : IUndoRedoTransactionStack
    {
        /// <summary>
        /// Last pushed is first in enumeration, Peek and Pop, so the most recent transaction stack
        /// is on top.
        /// </summary>
        readonly Stack<IUndoRedoStack> m_Elements = new Stack<IUndoRedoStack>();

        #region IUndoRedoTransactionStack Members

        /// <summary>
        /// Returns the number of items.
        /// </summary>
        /// <value>The count.</value>
        public int Count
        {
            get { return m_Elements.Count; }
        }

        /// <summary>
        /// Returns the enumerator.
        /// </summary>
        /// <returns>Returns the enumerator.</returns>
        public IEnumerator<IUndoRedoStack> GetEnumerator()
        {
            return m_Elements.GetEnumerator();
        }

        /// <summary>
        /// Returns the enumerator.
        /// </summary>
        /// <returns>Returns the enumerator.</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Returns the top element without removing it from the stack.
        /// </summary>
        /// <returns>Top layer.</returns>
        public IUndoRedoStack Peek()
        {
            // Peek and Pop throw InvalidOperationException on an empty stack; check Count first.
            return m_Elements.Peek();
        }

        /// <summary>
        /// Clears the stack.
        /// </summary>
        public void Clear()
        {
            m_Elements.Clear();
        }

        /// <summary>
        /// Returns the top element. (element is removed)
        /// </summary>
        /// <returns>Top element.</returns>
        public IUndoRedoStack Pop()
        {
            return m_Elements.Pop();
        }

        /// <summary>
        /// Place the new layer on top of the stack.
        /// </summary>
        /// <param name="element">The layer.</param>
        public void Push(IUndoRedoStack element)
        {
            m_Elements.Push(element);
        }

        #endregion
    }
}
