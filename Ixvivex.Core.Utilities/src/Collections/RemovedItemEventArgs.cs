namespace Ixvivex.Core.Utilities.Collections
{
    using System;

    /// <summary>
    /// The event arguments used to signal the removal of an item from the collection.
    /// </summary>
    /// <typeparam name="T">The remove-able object type.</typeparam>
    public class RemovedItemEventArgs<T> : EventArgs
    {
        /// <summary>
        /// One instance is shared by all RemovedItem handlers. Setting RemovedItem changes what
        /// later handlers see, but not the list.
        /// </summary>
        private T m_RemovedItem;

        /// <summary>
        /// Initializes a new <see cref="RemovedItemEventArgs{T}"/> instance.
        /// </summary>
        /// <param name="removedItem">The removed item.</param>
        public RemovedItemEventArgs(T removedItem)
        {
            m_RemovedItem = removedItem;
        }

        /// <summary>
        /// Gets the removed item.
        /// </summary>
        /// <value>
        /// The removed item.
        /// </value>
        public T RemovedItem
        {
            get { return m_RemovedItem; }
            set { m_RemovedItem = value; }
        }
    }
}
