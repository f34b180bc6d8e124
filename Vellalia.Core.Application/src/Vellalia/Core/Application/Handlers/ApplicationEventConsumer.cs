/*
 * Base for handlers that subscribe to an observable stream of one application event type and pass
 * every emitted item to the abstract Handle method; disposing ends that subscription.
 */
using System;

namespace Vellalia.Core.Application.Handlers
{
    public abstract class ApplicationEventConsumer<TEvent> : IApplicationEventHandler<TEvent>
        where TEvent : ApplicationEvent
    {
        /// <summary>
        /// Null until SetSubscription runs, which is why disposal uses a null-conditional call.
        /// </summary>
        private IDisposable m_Events;

        protected abstract void Handle(TEvent source);

        public bool Disposed { get; private set; }

        public void  SetSubscription(IObservable<TEvent> observable)
        {
            m_Events = observable.Subscribe(Handle);
        }

        public void Dispose()
        {
            // Repeated calls return here, so the subscription is disposed at most once.
            if (Disposed)
            {
                return;
            }

            Disposed = true;

            Dispose(true);

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Overrides should call this base version so the subscription is still released.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_Events?.Dispose();
            }
        }
    }
}
