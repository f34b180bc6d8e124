using System;
using System.Collections.Generic;
using System.Linq;
namespace Ixvivex.Core.Utilities.Messaging.Advanced
{
    /// <summary>
    /// Represents a store the manages all subscribers and publishers.
    /// </summary>
    internal class SubscriptionStore :
            ISubscriptionStore,
            IPublisherOf<RequestRegistration>,
            IPublisherOf<RequestUnregistration>
    {
        private readonly Dictionary<Type, IEventSubscriptionStore> m_EventSubscriptionStoreByEventType = new Dictionary<Type, IEventSubscriptionStore>();

        private IPublishment<RequestRegistration> m_RequestRegistrationPublishment;
        private IPublishment<RequestUnregistration> m_RequestUnregistrationPublishment;

        /// <summary>
        /// Gets the store for the specified event type.
        /// If the store for the specified event type has not been created yet it will be created.
        /// </summary>
        /// <param name="eventType">Type of the event.</param>
        /// <returns>The store for the specified event type.</returns>
        public IEventSubscriptionStore GetStore(Type eventType)
        {
            IEventSubscriptionStore store;

            if (m_EventSubscriptionStoreByEventType.TryGetValue(eventType, out store))
            {
                return store;
            }

            // The store is created through reflection because the event type is only known at run
            // time; it is always an EventSubscriptionStore<eventType>.
            store = (IEventSubscriptionStore)Activator.CreateInstance(typeof(EventSubscriptionStore<>).MakeGenericType(new[] { eventType }));
            
            // The store is cached so that every caller for this event type gets the same instance.
            m_EventSubscriptionStoreByEventType[eventType] = store;

            return store;
        }

        /// <summary>
        /// Registers the specified subscriber.
        /// </summary>
        /// <typeparam name="TEvent">The type of the event.</typeparam>
        /// <param name="subscriberOf">The subscriber.</param>
        public void RegisterSubscriber<TEvent>(ISubscriberOf<TEvent> subscriberOf)
        {
            RegisterSubscribers(new[] { subscriberOf });
        }

        /// <summary>
        /// Registers multiple subscribers.
        /// </summary>
        /// <typeparam name="TEvent">Type of the event.</typeparam>
        /// <param name="subscribers">The subscribers.</param>
        public void RegisterSubscribers<TEvent>(IEnumerable<ISubscriberOf<TEvent>> subscribers)
        {
            IEventSubscriptionStore<TEvent> store = GetStore<TEvent>();

            foreach (ISubscriberOf<TEvent> subscriber in subscribers)
            {
                // The Subscription adds itself to the store when constructed, so the result does
                // not need to be kept.
                new Subscription<TEvent>(subscriber, store);
            }
        }

        /// <summary>
        /// Registers the participant to all subscribers and publishers.
        /// </summary>
        /// <param name="participant">The participant.</param>
        public void RegisterParticipant(object participant)
        {
            // The publishment is only set once the store has been wired as a publisher, which
            // SubscriptionStoreBuilder.Build does first.
            if (m_RequestRegistrationPublishment == null)
            {
                throw new InvalidOperationException("The subscription store has not been registered as publisher for RequestRegistration.");
            }

            var requestRegistration = new RequestRegistration(new[] { participant });

            // Registration goes through the bus, so the subscribed builder does the wiring instead
            // of this method.
            m_RequestRegistrationPublishment.Send(requestRegistration);
        }

        /// <summary>
        /// Registers a single publisher.
        /// </summary>
        /// <typeparam name="TEvent">The type of the event of the publisher.</typeparam>
        /// <param name="publisherOf">The publisher.</param>
        public void RegisterPublisher<TEvent>(IPublisherOf<TEvent> publisherOf)
        {
            IEventSubscriptionStore<TEvent> store = GetStore<TEvent>();

            // The publishment is added to the store before it is handed to the publisher.
            var pub = new Publishment<TEvent>(publisherOf, store);

            publisherOf.RegisterPublisher(pub);
        }

        /// <summary>
        /// Registers multiple publishers.
        /// </summary>
        /// <typeparam name="TEvent">The type of the event.</typeparam>
        /// <param name="publishers">The publishers.</param>
        public void RegisterPublishers<TEvent>(IEnumerable<IPublisherOf<TEvent>> publishers)
        {
            IEventSubscriptionStore<TEvent> store = GetStore<TEvent>();

            // Any() enumerates the sequence once more, so a lazy sequence is evaluated twice.
            if (publishers.Any())
            {
                foreach (IPublisherOf<TEvent> publisher in publishers)
                {
                    var pub = new Publishment<TEvent>(publisher, store);

                    publisher.RegisterPublisher(pub);
                }
            }
        }
        
        /// <summary>
        /// Validates the configuration.
        /// Not yet implemented.
        /// </summary>
        public void ValidateConfiguration()
        {
        }

        /// <summary>
        /// Unregisters the subscriber.
        /// </summary>
        /// <typeparam name="T">Type of the event.</typeparam>
        /// <param name="subscriberOf">The subscriber.</param>
        public void UnregisterSubscriber<T>(ISubscriberOf<T> subscriberOf)
        {
            // Throws when the subscriber is not registered exactly once for T.
            GetStore<T>().RemoveSubscriber(subscriberOf);
        }

        public void UnregisterParticipant(object participant)
        {
            if (m_RequestUnregistrationPublishment == null)
            {
                throw new InvalidOperationException("The subscription store has not been registered as publisher for RequestUnregistration.");
            }

            var requestUnregistration = new RequestUnregistration(new[] { participant });

            m_RequestUnregistrationPublishment.Send(requestUnregistration);
        }

        private IEventSubscriptionStore<TEvent> GetStore<TEvent>()
        {
            // The cast holds because GetStore always creates an EventSubscriptionStore<TEvent> for
            // typeof(TEvent).
            return (IEventSubscriptionStore<TEvent>)GetStore(typeof(TEvent));
        }

        #region Publisher Of

        /// <summary>
        /// Called when SubscriptionStoreBuilder wires this store as a publisher;
        /// RegisterParticipant needs it to have run first.
        /// </summary>
        void IPublisherOf<RequestRegistration>.RegisterPublisher(IPublishment<RequestRegistration> value)
        {
            m_RequestRegistrationPublishment = value;
        }

        void IPublisherOf<RequestUnregistration>.RegisterPublisher(IPublishment<RequestUnregistration> value)
        {
            m_RequestUnregistrationPublishment = value;
        }

        #endregion
    }
}
