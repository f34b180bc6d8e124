/*
 * Bundles several list-change notifications into one event. Ordinary listeners see it as a Reset
 * at index 0, while handlers that know this type can read each single change from BatchedEvents.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Vellalia.Common.Core.Collections
{
    public class BatchProcessingListChangedEventArgs : ListChangedEventArgs
    {
        private readonly IEnumerable<ListChangedEventArgs> m_BatchedEvents;

        public BatchProcessingListChangedEventArgs(
            IEnumerable<ListChangedEventArgs> batchedEvents)
            : base(ListChangedType.Reset, 0)
        {
            if (batchedEvents == null)
                throw new ArgumentNullException("batchedEvents");
            // Only the reference is kept, so later changes to that sequence show through
            // BatchedEvents.
            m_BatchedEvents = batchedEvents;
        }

        public IEnumerable<ListChangedEventArgs> BatchedEvents
        {
            get { return m_BatchedEvents; }
        }
    }
}
