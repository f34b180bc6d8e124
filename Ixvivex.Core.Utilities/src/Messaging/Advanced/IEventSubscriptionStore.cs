/*
 * Declares an internal, non-generic store that removes subscribers and publishers given as plain
 * objects, and a generic store per event type that publishes one event or a sequence and accepts
 * subscriptions and publishments singly or in batches.
 */
using System.Collections.Generic;

namespace Ixvivex.Core.Utilities.Messaging.Advanced
{
    /// <summary>
    /// Because this base has no type parameter, removal can be called through a reference whose
    /// event type is not known.
    /// </summary>
    interface IEventSubscriptionStore
    {
        void RemoveSubscriber(object subscriberOf);
        void RemovePublisher(object publisherOf);
    }
    interface IEventSubscriptionStore<TEvent> : IEventSubscriptionStore
    {
        void Publish(TEvent e);
        void Publish(IEnumerable<TEvent> events);
        void AddPublishments(IEnumerable<IPublishment<TEvent>> publishers);
        void AddSubscription(ISubscription<TEvent> subscription);
        void AddPublishment(IPublishment<TEvent> publishment);
        void AddSubscribers(IEnumerable<ISubscription<TEvent>> subscribers);
    }
}
