using System;
using System.Collections.Generic;

namespace Ixvivex.Core.Utilities.Messaging.Advanced
{
    /// <summary>
    /// This class represents the publishment of a single event. 
    /// </summary>
    /// <typeparam name="TEvent">The type of the event to publish.</typeparam>
    internal class Publishment<TEvent> : IPublishment<TEvent>
    {
        readonly IPublisherOf<TEvent> m_Source;
        IEventSubscriptionStore<TEvent> m_Store;

        public Publishment(IPublisherOf<TEvent> source, IEventSubscriptionStore<TEvent> store)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            m_Source = source;

            m_Store = store;

            // Adding itself to the store in the constructor means that creating an instance is the
            // same as registering it.
            store.AddPublishment(this);
        }

        /// <summary>
        /// Sends the specified event to all subscribers.
        /// </summary>
        public void Send(TEvent e)
        {
            // Send is rejected once Unwire has cleared the store, so events are never dropped
            // silently after unregistration.
            EnsureWired();
            m_Store.Publish(e);
        }

        /// <summary>
        /// Creates the events and publishes them to all registered subscribers.
        /// </summary>
        public void Send(Func<TEvent> createEvents)
        {
            EnsureWired();
            // The event factory is only called after the wiring check, so no event is created for
            // an unwired publishment.
            m_Store.Publish(createEvents());
        }

        /// <summary>
        /// Sends the specified event to all subscribers.
        /// </summary>
        public void Send(IEnumerable<TEvent> events)
        {
            EnsureWired();
            m_Store.Publish(events);
        }

        public bool Of(object source)
        {
            // Compares by reference, so an equal but different participant does not match.
            return ReferenceEquals(m_Source, source);
        }

        public override string ToString()
        {
            return string.Format("Publishment of {0} for {1}", typeof(TEvent).Name, m_Source.GetType().Name);
        }

        /// <summary>
        /// Unwires this instance from the current <see cref="m_Store"/>.
        /// </summary>
        internal void Unwire()
        {
            // Clearing the store is what makes EnsureWired fail from now on; the publishment
            // cannot be wired again.
            m_Store = null;
        }

        private void EnsureWired()
        {
            if (m_Store == null)
            {
                throw new InvalidOperationException(
                    string.Format("The publishment is not assigned to any store. Ensure the publisher has not been unregistered before.{0}Publisher:{1}", Environment.NewLine, m_Source));
            }
        }
    }
}
