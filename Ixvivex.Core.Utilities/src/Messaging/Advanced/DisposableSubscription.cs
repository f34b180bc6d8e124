/*
 * Adapts a delegate into a subscriber of T: Receive passes each message to the delegate, and
 * Dispose unregisters this instance from the store given at construction.
 */
using System;

namespace Ixvivex.Core.Utilities.Messaging.Advanced
{
    public class DisposableSubscription<T> : IDisposable, ISubscriberOf<T>
    {
        private readonly Action<T> _onReceive;
        private readonly ISubscriptionStore _subscriptionStore;

        public DisposableSubscription(Action<T> onReceive, ISubscriptionStore subscriptionStore)
        {
            _onReceive = onReceive;
            _subscriptionStore = subscriptionStore;
        }

        /// <summary>
        /// Disposing the subscription removes it from the store's subscribers of T.
        /// </summary>
        public void Dispose()
        {
            _subscriptionStore.UnregisterSubscriber<T>(this);
        }

        public void Receive(T e)
        {
            _onReceive(e);
        }
    }
}
