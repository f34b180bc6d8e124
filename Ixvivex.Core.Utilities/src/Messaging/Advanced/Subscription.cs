namespace Ixvivex.Core.Utilities.Messaging.Advanced
{
    /// <summary>
    /// This class represents the subscription between a subscriber and the store.
    /// </summary>
    /// <typeparam name="TEvent">The type of the event to receive.</typeparam>
    internal class Subscription<TEvent> : ISubscription<TEvent>
    {
        readonly ISubscriberOf<TEvent> m_Target;

        public Subscription(ISubscriberOf<TEvent> target, IEventSubscriptionStore<TEvent> store)
        {
            m_Target = target;

            // The constructor adds this subscription to the store, so constructing it is what
            // registers the target.
            store.AddSubscription(this);
        }

        public ISubscriberOf<TEvent> Target
        {
            get { return m_Target; }
        }

        public bool IsFor(object target)
        {
            // Compares references (object ==), so only the same subscriber instance matches.
            return target == m_Target;
        }

        public void Receive(TEvent e)
        {
            Target.Receive(e);
        }

        public override string ToString()
        {
            return string.Format("Subscription of {0} for {1}", typeof(TEvent).Name, Target.GetType().Name);
        }
    }
}
