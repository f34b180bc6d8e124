/*
 * Public registry where subscribers and publishers are registered one at a time, in batches, or as
 * a plain participant object, and later unregistered. ValidateConfiguration is a separate call
 * that checks the registrations made.
 */
using System.Collections.Generic;

namespace Ixvivex.Core.Utilities.Messaging
{
    public interface ISubscriptionStore
    {
        void RegisterSubscribers<TEvent>(IEnumerable<ISubscriberOf<TEvent>> subscribers);
        void RegisterSubscriber<TEvent>(ISubscriberOf<TEvent> subscription);
        void RegisterPublishers<TEvent>(IEnumerable<IPublisherOf<TEvent>> publishers);
        void RegisterPublisher<TEvent>(IPublisherOf<TEvent> publisher);
        void RegisterParticipant(object participant);
        void ValidateConfiguration();
        void UnregisterSubscriber<T>(ISubscriberOf<T> subscription);
        void UnregisterParticipant(object participant);
    }
}
