using System;
using System.Collections.Generic;
using System.Linq;

namespace Ixvivex.Core.Utilities.Messaging.Advanced
{
    /// <summary>
    /// Wires the publishers and subscribers of a given type.
    /// </summary>
    internal sealed class EventBusBuilderForParticipantType
    {
        readonly SubscriptionStore m_SubscriptionStore;
        readonly Type m_ParticipantType;
        readonly ReflectionHelper m_ReflectionHelper;
        Type m_GenericPublisherClassType;
        InjectPublishOfEventTypeReference m_Injector;
        object m_Store;

        /// <summary>
        /// Initializes a new instance of the <see cref="EventBusBuilderForParticipantType"/> class.
        /// </summary>
        /// <param name="subscriptionStore">The subscription store.</param>
        /// <param name="participantType">The concrete type of the participant to be wired.</param>
        public EventBusBuilderForParticipantType(SubscriptionStore subscriptionStore, Type participantType)
        {
            m_SubscriptionStore = subscriptionStore;

            m_ParticipantType = participantType;
            m_ReflectionHelper = new ReflectionHelper();
        }

        /// <summary>
        /// Wires the publishers of all participants of a given type.
        /// </summary>
        /// <param name="participants">The participants to wire.</param>
        public void WirePublishers(IEnumerable<object> participants)
        {
            foreach (Type eventType in
                m_ReflectionHelper.SingleTypeArgumentsOfGenericInterfacesImplemented(typeof (IPublisherOf<>), m_ParticipantType))
            {
                // The per-event-type fields are overwritten on every outer iteration, so they only
                // hold values for the event type being wired at the moment.
                m_Store = m_SubscriptionStore.GetStore(eventType);
        
                m_Injector = new InjectPublishOfEventTypeReference(eventType);

                m_GenericPublisherClassType = typeof (Publishment<>).MakeGenericType(new[] { eventType });

                foreach (object participant in participants)
                {
                    // Publishment's constructor adds itself to the store, so creating the instance
                    // is what registers the participant as a publisher.
                    object publisher = Activator.CreateInstance(m_GenericPublisherClassType, participant, m_Store);

                    // Call RegisterPublisher<TEvent> on the participant
                    m_Injector.InjectInto(participant, publisher);
                }
            }
        }

        /// <summary>
        /// Wires the subscribers of all participants of a given type.
        /// </summary>
        /// <param name="participants">The participants to wire.</param>
        public void WireSubscribers(IEnumerable<object> participants)
        {
            foreach (Type eventType in
                m_ReflectionHelper.SingleTypeArgumentsOfGenericInterfacesImplemented(typeof(ISubscriberOf<>), m_ParticipantType))
            {
                var store = m_SubscriptionStore.GetStore(eventType);

                Type genericSubscriberClassType = typeof(Subscription<>).MakeGenericType(new[] { eventType });

                foreach (object participant in participants)
                {
                    // The created Subscription adds itself to the store in its constructor, so the
                    // discarded result is still registered.
                    Activator.CreateInstance(genericSubscriberClassType, participant, store);
                }
            }
        }

        /// <summary>
        /// Unwires the publishers of all participants of a given type.
        /// </summary>
        /// <param name="participants">The participants to unwire.</param>
        public void UnwirePublishers(IEnumerable<object> participants)
        {
            foreach (Type eventType in
                m_ReflectionHelper.SingleTypeArgumentsOfGenericInterfacesImplemented(typeof(IPublisherOf<>), m_ParticipantType))
            {
                // A store is only fetched when there are participants, so an empty group never
                // creates a store for an event type.
                if (participants.Any())
                {
                    var store = m_SubscriptionStore.GetStore(eventType);

                    m_GenericPublisherClassType = typeof(Publishment<>).MakeGenericType(new[] { eventType });
                    
                    foreach (object participant in participants)
                    {
                        // Throws when the participant was never wired or was wired more than once
                        // for this event type, and any participants after it stay wired.
                        store.RemovePublisher(participant);
                    }
                }
            }
        }

        /// <summary>
        /// Unwires the subscribers of all participants of a given type.
        /// </summary>
        /// <param name="participants">The participants to unwire.</param>
        public void UnwireSubscribers(IEnumerable<object> participants)
        {
            foreach (Type eventType in
                m_ReflectionHelper.SingleTypeArgumentsOfGenericInterfacesImplemented(typeof(ISubscriberOf<>), m_ParticipantType))
            {
                if (participants.Any())
                {
                    var store = m_SubscriptionStore.GetStore(eventType);

                    foreach (object participant in participants)
                    {
                        // Each removal must match exactly one subscription, otherwise it throws
                        // and the remaining participants are left subscribed.
                        store.RemoveSubscriber(participant);
                    }
                }
            }
        }
    }
}
