namespace Ixvivex.Core.Utilities.Collections
{
    using System;

    /// <summary>
    /// The event arguments used to signal an item insertion operation and to optionally cancel the operation.
    /// </summary>
    /// <typeparam name="T">The insertable object type.</typeparam>
    public class InsertingItemEventArgs<T> : EventArgs
    {
        /// <summary>
        /// A single instance is passed to every InsertingItem handler. Any handler can set Cancel,
        /// and a later handler can set it back to false, so the last write decides.
        /// </summary>
        private bool m_Cancel;
        private T m_Item;

        /// <summary>
        /// Initializes a new <see cref="InsertingItemEventArgs{T}"/> instance.
        /// </summary>
        /// <param name="item">The item whose insertion is attempted.</param>
        public InsertingItemEventArgs(T item)
            : this(item, false)
        {
        }

        /// <summary>
        /// Initializes a new <see cref="InsertingItemEventArgs{T}"/> instance.
        /// </summary>
        /// <param name="item">The item whose insertion is attempted.</param>
        /// <param name="cancel">
        /// Determines whether the <see cref="ISortedBindingList{T}.InsertingItem"/> operation is cancelled.
        /// </param>
        public InsertingItemEventArgs(T item, bool cancel)
        {
            // Item is read-only for handlers; only the decision to insert can be changed.
            m_Item = item;
            m_Cancel = cancel;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the <see cref="ISortedBindingList{T}.InsertingItem"/> operation
        /// is cancelled.
        /// </summary>
        /// <value>
        /// <c>True</c> if the insert operation shall be cancelled, otherwise <c>False</c>.
        /// </value>
        public bool Cancel
        {
            get { return m_Cancel; }
            set { m_Cancel = value; }
        }

        /// <summary>
        /// Gets the item whose insertion is attempted.
        /// </summary>
        /// <value>
        /// The item whose insertion is attempted.
        /// </value>
        public T Item
        {
            get { return m_Item; }
        }
    }
}
