namespace Ixvivex.Core.Utilities.Collections
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;

    /// <summary>
    /// This event arguments implementation is used by implementers of <see cref="ISortedBindingList{T}"/> in order
    /// to signal that <see cref="IBindingList.ListChanged"/> is being continued with
    /// <see cref="ISortedBindingList{T}.FinishBatchProcessing"/>.
    /// </summary>
    public class BatchProcessingListChangedEventArgs : ListChangedEventArgs
    {
        /// <summary>
        /// The events are stored as given, not copied. The list passes an array snapshot taken
        /// before it clears its queue.
        /// </summary>
        private readonly IEnumerable<ListChangedEventArgs> m_BatchedEvents;

        /// <summary>
        /// Initializes a new <see cref="BatchProcessingListChangedEventArgs"/> instance.
        /// </summary>
        /// <param name="batchedEvents">
        /// The batched <see cref="ListChangedEventArgs"/> being completed or cancelled with the call to the
        /// <see cref="ISortedBindingList{T}.FinishBatchProcessing"/> method.
        /// </param>
        /// <exception cref="ArgumentNullException">When the given parameter is null</exception>
        public BatchProcessingListChangedEventArgs(IEnumerable<ListChangedEventArgs> batchedEvents)
            : base(ListChangedType.Reset, 0)
        {
            // The base is initialized as a Reset at index 0, so a listener that ignores
            // BatchedEvents still reloads the whole list. The index carries no meaning here.
            if (batchedEvents == null)
            {
                throw new ArgumentNullException("batchedEvents");
            }

            m_BatchedEvents = batchedEvents;
        }

        /// <summary>
        /// Gets a collection of the batched <see cref="ListChangedEventArgs"/> that were either completed or
        /// cancelled with the call to <see cref="ISortedBindingList{T}.FinishBatchProcessing"/>.
        /// </summary>
        /// <value>
        /// The batched <see cref="ListChangedEventArgs"/>.
        /// </value>
        public IEnumerable<ListChangedEventArgs> BatchedEvents
        {
            get { return m_BatchedEvents; }
        }
    }
}
