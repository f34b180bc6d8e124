using System;

namespace Vellalia.Common.Core.Collections
{
    /// <summary>
    /// Event object that describes an inserting item.
    /// </summary>
    /// <typeparam name="T">The type of the object.</typeparam>
    public class InsertingItemEventArgs<T> : EventArgs
    {
        /// <summary>
        /// The cancel flag can be set by handlers; the item itself is read-only.
        /// </summary>
        private bool m_Cancel;
        private T m_Item;

        /// <summary>
        /// Initializes a new instance of the <see cref="InsertingItemEventArgs{T}"/>
        /// class.
        /// </summary>
        /// <param name="item">The item which is being inserted.</param>
        public InsertingItemEventArgs(T item)
            : this(item, false)
        {}

        /// <summary>
        /// Initializes a new instance of the <see cref="InsertingItemEventArgs&lt;T&gt;"/>
        /// class.
        /// </summary>
        /// <param name="item">The item which is being inserted.</param>
        /// <param name="cancel">Cancel flag.</param>
        public InsertingItemEventArgs(T item, bool cancel)
        {
            // The two-argument constructor allows the event to start out already cancelled.
            m_Item = item;
            m_Cancel = cancel;
        }

        /// <summary>
        /// Gets or sets a value that indicates if this method should be aborted or not.
        /// Defaults to false.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if insert is cancelled; otherwise, <c>false</c>.
        /// </value>
        public bool Cancel
        {
            get { return m_Cancel; }
            set { m_Cancel = value; }
        }

        /// <summary>
        /// Gets the item which is being inserted.
        /// </summary>
        /// <value>The item.</value>
        public T Item
        {
            get { return m_Item; }
        }
    }
}
