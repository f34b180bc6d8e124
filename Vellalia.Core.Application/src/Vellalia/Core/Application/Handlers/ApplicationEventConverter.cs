/*
 * Base for handlers that subscribe to a stream of any source type, convert each item into an
 * application event through the abstract Handle method, and send successful results to the
 * dispatcher given at construction; disposing ends the subscription.
 */
using System;

namespace Vellalia.Core.Application.Handlers
{
    public abstract class ApplicationEventConverter<TSource, TTarget> : IApplicationEventHandler<TSource>
        where TTarget : ApplicationEvent
    {
        private IDisposable m_Source;
        private readonly IApplicationEventDispatcher m_Dispatcher;
        /// <summary>
        /// Return false to drop an item; the out value is then not dispatched.
        /// </summary>
        protected abstract bool Handle(TSource source, out TTarget target);

        protected ApplicationEventConverter(IApplicationEventDispatcher dispatcher)
        {
            // A missing dispatcher fails at construction rather than on the first converted item.
            if (dispatcher == null)
            {
                throw new ArgumentNullException(nameof(dispatcher));
            }
            m_Dispatcher = dispatcher;
        }

        public void SetSubscription(IObservable<TSource> observable)
        {
            m_Source = observable.Subscribe(Convert);
        }

        private void Convert(TSource source)
        {
            // Example: Handle returning true with an ApplicationStarted target sends that event to
            // Dispatch; returning false sends nothing.
            if(Handle(source,out TTarget target))
            {
                m_Dispatcher.Dispatch(target);
            }
        }

        public void Dispose()
        {
            // Null-safe when SetSubscription was never called.
            m_Source?.Dispose();
        }
    }
}
