using System;

namespace Vellalia.Common.Core.Collections
{
    /// <summary>
    /// Event object that describes a removed item.
    /// </summary>
    /// <typeparam name="T">The type of the object.</typeparam>
    public class RemovedItemEventArgs<T>:EventArgs
    {
        /// <summary>
        /// Handlers can replace the reported item through the setter.
        /// </summary>
        private T m_RemovedItem;

        /// <summary>
        /// Initializes a new instance of the <see cref="RemovedItemEventArgs{T}"/>
        /// class.
        /// </summary>
        /// <param name="removedItem">Item to be removed.</param>
        public RemovedItemEventArgs(T removedItem)
        {
            m_RemovedItem = removedItem;
        }

        /// <summary>
        /// Gets or sets the remove item.
        /// </summary>
        public T RemovedItem
        {
            get { return m_RemovedItem; }
            set { m_RemovedItem = value; }
        }
    }
}
