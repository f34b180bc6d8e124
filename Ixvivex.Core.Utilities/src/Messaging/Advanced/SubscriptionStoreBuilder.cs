/*
 * Routes registration and unregistration requests to cached per-type wiring builders that share
 * one subscription store. Build first registers the store and this builder as ordinary
 * participants, which injects the store's request publishments and subscribes this object to them;
 * it then wires the initial participants. Each request is grouped by concrete runtime type, and
 * every group is wired or unwired as subscriber before any group is handled as publisher.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ixvivex.Core.Utilities.Messaging.Advanced
{
    internal sealed class SubscriptionStoreBuilder :
            ISubscriberOf<RequestRegistration>,
            ISubscriberOf<RequestUnregistration>
    {
        private readonly SubscriptionStore m_SubscriptionStore;
        private readonly Dictionary<Type, EventBusBuilderForParticipantType> m_BuilderByParticipantType = new Dictionary<Type, EventBusBuilderForParticipantType>();

        public SubscriptionStoreBuilder()
            : this(new SubscriptionStore())
        {
        }

        public SubscriptionStoreBuilder(SubscriptionStore subscriptionStore)
        {
            m_SubscriptionStore = subscriptionStore;
        }
        
        /// <summary>
        /// Skipping the first call leaves the store's RegisterParticipant and UnregisterParticipant
        /// throwing, since their publishments are never injected.
        /// </summary>
        public ISubscriptionStore Build(RequestRegistration initial)
        {
            //Wire subscriptions for subscription store and builder
            Receive(new RequestRegistration(new object[] { m_SubscriptionStore, this }));

            //Wire servers and clients
            Receive(initial);

            return m_SubscriptionStore;
        }

        public void Receive(RequestRegistration e)
        {
            // Groups by concrete class, not by interface; a null item makes GetType throw here.
            ILookup<Type, object> participantsByType = e.Items.ToLookup(p => p.GetType());

            foreach (IGrouping<Type, object> grouping in participantsByType)
            {
                GetBuilderForType(grouping.Key)
                    .WireSubscribers(grouping);
            }

            foreach (IGrouping<Type, object> grouping in participantsByType)
            {
                GetBuilderForType(grouping.Key)
                    .WirePublishers(grouping);
            }
        }

        public void Receive(RequestUnregistration e)
        {
            // The per-event stores throw when a participant was never registered or matches more
            // than one entry.
            ILookup<Type, object> participantsByType = e.Items.ToLookup(p => p.GetType());

            foreach (IGrouping<Type, object> grouping in participantsByType)
            {
                GetBuilderForType(grouping.Key)
                    .UnwireSubscribers(grouping);
            }

            foreach (IGrouping<Type, object> grouping in participantsByType)
            {
                GetBuilderForType(grouping.Key)
                    .UnwirePublishers(grouping);
            }
        }
        
        private EventBusBuilderForParticipantType GetBuilderForType(Type participantType)
        {
            EventBusBuilderForParticipantType builder;

            // One builder per concrete type is created on first use and kept for this builder's
            // lifetime.
            if (!m_BuilderByParticipantType.TryGetValue(participantType, out builder))
            {
                builder = new EventBusBuilderForParticipantType(m_SubscriptionStore, participantType);

                m_BuilderByParticipantType[participantType] = builder;
            }

            return builder;
        }
    }
}
