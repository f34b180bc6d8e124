using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Ixvivex.Core.Utilities.Messaging.Advanced
{
    /// <summary>
    /// This interface represents a store for a sepcific <see cref="Type"/> of event.
    /// </summary>
    internal interface IEventSubscriptionStore<TEvent> : IEventSubscriptionStore
    {
        /// <summary>
        /// Publishes the specified event to all subscribers.
        /// </summary>
        void Publish(TEvent e);
        
        /// <summary>
        /// Publishes the specified events to all subscribers.
        /// </summary>
        void Publish(IEnumerable<TEvent> events);

        /// <summary>
        /// Adds a range of publishers.
        /// </summary>
        /// <param name="publishers">The publishers.</param>
        void AddPublishments(IEnumerable<IPublishment<TEvent>> publishers);

        /// <summary>
        /// Adds the subscription.
        /// </summary>
        /// <param name="subscription">The subscription.</param>
        void AddSubscription(ISubscription<TEvent> subscription);

        /// <summary>
        /// Adds the publishment.
        /// </summary>
        /// <param name="publishment">The publishment.</param>
        void AddPublishment(IPublishment<TEvent> publishment);

        /// <summary>
        /// Adds the subscribers.
        /// </summary>
        /// <param name="subscribers">The subscribers.</param>
        void AddSubscribers(IEnumerable<ISubscription<TEvent>> subscribers);
    }
    
    /// <summary>
    /// This interface represents an abstract store for subscriptions and publishments.
    /// </summary>
    public interface IEventSubscriptionStore
    {
        /// <summary>
        /// Removes the subscriber.
        /// </summary>
        /// <param name="subscriberOf">The subscriber.</param>
        void RemoveSubscriber(object subscriberOf);

        /// <summary>
        /// Removes the publisher.
        /// </summary>
        /// <param name="publisherOf">The publisher.</param>
        void RemovePublisher(object publisherOf);
    }

    /// <summary>
    /// Represents a store for subscriptions and publishment of a specific, single event.
    /// </summary>
    internal class EventSubscriptionStore<TEvent> : IEventSubscriptionStore<TEvent>
    {
        readonly List<ISubscription<TEvent>> m_Subscribers = new List<ISubscription<TEvent>>();

        readonly List<IPublishment<TEvent>> m_Publishers = new List<IPublishment<TEvent>>();

        #region IEventSubscriptionStore<TEvent> Members

        /// <summary>
        /// Publishes the specified event to all subscribers.
        /// </summary>
        public void Publish(TEvent e)
        {
            // Subscribers receive the event in registration order; an exception in one subscriber
            // stops delivery to the ones after it.
            m_Subscribers.ForEach(s => s.Receive(e));
        }

        /// <summary>
        /// Publishes the specified event to all subscribers.
        /// </summary>
        public void Publish(IEnumerable<TEvent> events)
        {
            // Each event goes to every subscriber before the next event is sent, so subscribers
            // see the events in their original order.
            foreach (TEvent @event in events)
            {
                // Subscribers are enumerated directly, so a subscriber that registers or
                // unregisters for this event type while receiving makes the enumeration throw.
                foreach (ISubscription<TEvent> t in m_Subscribers)
                {
                    t.Receive(@event);
                }
            }
        }

        /// <summary>
        /// Adds the publishers.
        /// </summary>
        /// <param name="publishers">The publishers.</param>
        public void AddPublishments(IEnumerable<IPublishment<TEvent>> publishers)
        {
            // Nothing checks for duplicates here; registering a publisher twice makes its later
            // removal fail.
            m_Publishers.AddRange(publishers);
        }

        /// <summary>
        /// Adds the subscription.
        /// </summary>
        /// <param name="subscription">The subscription.</param>
        public void AddSubscription(ISubscription<TEvent> subscription)
        {
            // Duplicates are accepted, and RemoveSubscriber later rejects a subscriber found more
            // than once.
            m_Subscribers.Add(subscription);
        }

        /// <summary>
        /// Adds the publishment.
        /// </summary>
        /// <param name="publishment">The publishment.</param>
        public void AddPublishment(IPublishment<TEvent> publishment)
        {
            m_Publishers.Add(publishment);
        }

        /// <summary>
        /// Adds the subscribers.
        /// </summary>
        /// <param name="subscribers">The subscribers.</param>
        public void AddSubscribers(IEnumerable<ISubscription<TEvent>> subscribers)
        {
            m_Subscribers.AddRange(subscribers);
        }

        #endregion

        #region IEventSubscriptionStore Members

        /// <summary>
        /// Removes the subscribers.
        /// </summary>
        /// <param name="subscriberOf">The subscriber of.</param>
        public void RemoveSubscriber(object subscriberOf)
        {
            if (subscriberOf == null)
            {
                throw new ArgumentNullException("subscriberOf");
            }

            // Matching uses the subscription's IsFor, so the argument must be the subscriber
            // itself and not its Subscription.
            ISubscription<TEvent>[] subscriptions = 
                m_Subscribers.Where(subscription => subscription.IsFor(subscriberOf)).ToArray();
            
            // Nothing is removed when the subscriber matches several entries, so the store is left
            // exactly as it was.
            if (subscriptions.Length > 1)
            {
                throw new InvalidOperationException(
                    string.Format("Failed to remove subscription. Ensure the subscriber has not been registered multiple times.{0}Subscriber:{1}", Environment.NewLine, subscriberOf));
            }
        	if (subscriptions.Length == 0)
        	{
				throw new InvalidOperationException(
                    string.Format("Failed to remove subscription. Ensure the subscriber has been registered before.{0}Subscriber:{1}", Environment.NewLine, subscriberOf));
			}
			
			// Exactly one match remains here, so removing it removes the whole registration.
			m_Subscribers.Remove(subscriptions[0]);
        }

        /// <summary>
        /// Removes the publisher.
        /// </summary>
        /// <param name="publisherOf">The publisherOfType.</param>
        public void RemovePublisher(object publisherOf)
        {
            if (publisherOf == null)
            {
                throw new ArgumentNullException("publisherOf");
            }

            // Publishment.Of compares by reference, so only the same participant instance matches.
            IPublishment<TEvent>[] publishments = 
                m_Publishers.Where(publishment => publishment.Of(publisherOf)).ToArray();

        	if (publishments.Length > 1)
            {
                throw new InvalidOperationException(
                    string.Format("Failed to remove publisher. Ensure the publisher has not been registered multiple times.{0}Publisher:{1}", Environment.NewLine, publisherOf));
            }

            if (publishments.Length == 0)
            {
                throw new InvalidOperationException(
                    string.Format("Failed to remove publisher. Ensure the publisher has been registered before.{0}Publisher:{1}", Environment.NewLine, publisherOf));
            }

			// The cast assumes every stored publishment is a Publishment; any other IPublishment
			// stored here throws InvalidCastException.
			var publishment = (Publishment<TEvent>)publishments[0];
			
			m_Publishers.Remove(publishment);

			// Unwiring after removal makes any later Send through a publishment the participant
			// still holds throw, so its events do not vanish without notice.
			publishment.Unwire();
        }

        #endregion

        public override string ToString()
        {
            var builder = new StringBuilder();

            // Lists publishers and subscribers with one entry per line, for diagnostics.
            builder.AppendFormat("Store for {0}:\n", typeof(TEvent).Name);
            builder.AppendFormat("Publishers:\n");
            builder.Append(string.Join("\n", m_Publishers.Select(p => p.ToString()).ToArray()));
            builder.AppendLine();
            builder.AppendFormat("Subscribers:\n");
            builder.Append(string.Join("\n", m_Subscribers.Select(p => p.ToString()).ToArray()));
            builder.AppendLine();

            return builder.ToString();
        }
    }
}
