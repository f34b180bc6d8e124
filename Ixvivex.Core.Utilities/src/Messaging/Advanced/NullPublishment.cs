using System;
using System.Collections.Generic;

namespace Ixvivex.Core.Utilities.Messaging.Advanced
{
    /// <summary>
    /// A null object for publishing events e.g. in test scenarios.
    /// Call SetPublisher() on your classes under test with this object.
    /// No event is expected to be sent with this publisher, but SetPublisher() should be called on the class under test.
    /// </summary>
    /// <typeparam name="T">Type of event to publish.</typeparam>
    public class NullPublishment<T> : IPublishment<T>
    {
        /// <summary>
        /// Sends the specified event to all subscribers.
        /// </summary>
        public void Send(T e)
        {
        }

        /// <summary>
        /// Creates the events and publishes them immediately to all subscribers.
        /// </summary>
        public void Send(Func<T> createEvent)
        {
        }

        /// <summary>
        /// Sends the specified event to all subscribers.
        /// </summary>
        public void Send(IEnumerable<T> events)
        {
        }

        /// <summary>
        /// Determines whether this publishment is of the specified source.
        /// </summary>
        public bool Of(object source)
        {
            // Returns false so this publishment never matches a participant and cannot be removed
            // from a store.
            return false;
        }
    }
}
