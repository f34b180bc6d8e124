/*
 * Turns items from an observable source into a target domain event and forwards them to a
 * dispatcher. Each item passes through Convert, which asks the subclass's Handle for a target.
 * Only a true result is dispatched; otherwise the item is dropped.
 */
using System;

namespace Vellalia.Core.DomainModel.Handlers
{
    public abstract class DomainEventConverter<TSource, TTarget> : IDomainEventHandler<TSource>
        where TTarget : DomainEvent
    {
        private IDisposable m_Source;
        private readonly IDomainEventDispatcher m_Dispatcher;
      

        protected abstract bool Handle(TSource source, out TTarget target);

        protected DomainEventConverter(IDomainEventDispatcher dispatcher)
        {
            // Required up front because Convert uses it after every successful conversion.
            if(dispatcher == null)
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
            TTarget target;

            if (Handle(source, out target))
            {
                m_Dispatcher.Dispatch(target);
            }
        }
       
        public void Dispose()
        {
            // This is null if SetSubscription was never called.
            m_Source?.Dispose();
        }
    }
}
