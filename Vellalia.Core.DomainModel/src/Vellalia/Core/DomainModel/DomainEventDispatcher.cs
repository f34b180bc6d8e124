using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Subjects;
using System.Reflection;

namespace Vellalia.Core.DomainModel
{
    /// <summary>
    /// Pushes each dispatched event into one subject per handled event type, so every handler gets
    /// the events of the types it handles, derived events included.
    /// </summary>
    public class DomainEventDispatcher : IDomainEventDispatcher
    {
        private static readonly MethodInfo s_SubscribeHandlers =
            typeof(DomainEventDispatcher).GetMethod(nameof(SubscribeHandlers), BindingFlags.NonPublic | BindingFlags.Static);

        private readonly Lazy<IList<Action<DomainEvent>>> m_Subjects;

        /// <summary>
        /// The handlers are fetched on the first dispatch, not here, because some of them may
        /// depend on the dispatcher themselves. Objects that handle no domain event are skipped.
        /// </summary>
        public DomainEventDispatcher(Func<IEnumerable<object>> handlers)
        {
            if (handlers == null)
            {
                throw new ArgumentNullException(nameof(handlers));
            }
            m_Subjects = new Lazy<IList<Action<DomainEvent>>>(() => Subscribe(handlers()));
        }

        public void Dispatch(DomainEvent domainEvent)
        {
            foreach (var subject in m_Subjects.Value)
            {
                subject(domainEvent);
            }
        }

        private static IList<Action<DomainEvent>> Subscribe(IEnumerable<object> handlers)
        {
            // One handler may handle several event types, so it is listed once for each.
            return handlers
                .SelectMany(handler => handler.GetType().GetInterfaces()
                    .Where(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IDomainEventHandler<>))
                    .Select(i => new { EventType = i.GetGenericArguments()[0], Handler = handler }))
                .GroupBy(h => h.EventType, h => h.Handler)
                .Select(g => (Action<DomainEvent>)s_SubscribeHandlers.MakeGenericMethod(g.Key).Invoke(null, new object[] { g.ToList() }))
                .ToList();
        }

        private static Action<DomainEvent> SubscribeHandlers<TEvent>(IList<object> handlers)
        {
            var subject = new Subject<TEvent>();
            foreach (IDomainEventHandler<TEvent> handler in handlers)
            {
                handler.SetSubscription(subject);
            }
            return domainEvent =>
            {
                if (domainEvent is TEvent target)
                {
                    subject.OnNext(target);
                }
            };
        }
    }
}
