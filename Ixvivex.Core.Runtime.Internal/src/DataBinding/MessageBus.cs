/*
 * Keeps a list of IMessageBusAware subscribers and passes each data-change message to all of them,
 * the sender included. Registration also hands the bus to the subscriber through Configure, so the
 * subscriber can send messages itself.
 */
using Ixvivex.Core.Runtime.DataBinding;
using System.Collections.Generic;

namespace Ixvivex.Core.Runtime.Internal.DataBinding
{
    public class MessageBus : IMessageBus
    {
        List<IMessageBusAware> m_Subscribers;

        List<IMessageBusAware> Subscribers
        {
            get
            {
                if (null == this.m_Subscribers)
                {
                    this.m_Subscribers = new List<IMessageBusAware>();
                }
                return this.m_Subscribers;
            }
        }

        public void RegisterSubscriber(IMessageBusAware subscriber)
        {
            this.Subscribers.Add(subscriber);
            // Configure runs after the add, so the subscriber is already in the list when it is
            // configured.
            subscriber.Configure(this);
        }

        public void UnregisterSubscriber(IMessageBusAware subscriber)
        {
            // A subscriber that was never registered is ignored; only the first occurrence is
            // removed.
            this.Subscribers.Remove(subscriber);
        }

        public void SendMessage(IMessageBusAware sender, DataChangedEventArgs e)
        {
            // Delivery walks a copy of the list, so a subscriber may register or unregister others
            // inside ReceiveMessage without breaking the loop; those changes take effect from the
            // next message.
            IMessageBusAware[] subscribers = new IMessageBusAware[this.Subscribers.Count];
            this.Subscribers.CopyTo(subscribers);
            foreach (IMessageBusAware subscriber in subscribers)
            {
                subscriber.ReceiveMessage(sender, e);
            }
        }
    }
}
