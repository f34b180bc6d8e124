/*
 * Lets a subclass receive events of one type by subscribing its Handle method to an observable,
 * and ends that subscription on disposal. SetSubscription should be called before events are
 * expected.
 */
using System;

namespace Vellalia.Core.DomainModel.Handlers
{
    public abstract class DomainEventConsumer<TEvent> : IDomainEventHandler<TEvent> 
        where TEvent : DomainEvent
    {
        private IDisposable m_Events;
        
        protected abstract void Handle(TEvent source);

        public bool Disposed { get; private set; }

        public void SetSubscription(IObservable<TEvent> observable)
        {
            m_Events = observable.Subscribe(Handle);
        }

        public void Dispose()
        {
            if (Disposed)
            {
                return;
            }

            // The flag is set before releasing so any repeated call returns early.
            Disposed = true;
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The null check covers disposal when no subscription was ever set.
                m_Events?.Dispose();
            }
        }
    }
}
