using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Subjects;
using System.Reflection;

namespace Vellalia.Core.Application
{
    /// <summary>
    /// Pushes each dispatched event into one subject per handled event type, so every handler gets
    /// the events of the types it handles, derived events included.
    /// </summary>
    public class ApplicationEventDispatcher : IApplicationEventDispatcher
    {
        private static readonly MethodInfo s_SubscribeHandlers =
            typeof(ApplicationEventDispatcher).GetMethod(nameof(SubscribeHandlers), BindingFlags.NonPublic | BindingFlags.Static);

        private readonly Lazy<IList<Action<ApplicationEvent>>> m_Subjects;

        /// <summary>
        /// The handlers are fetched on the first dispatch, not here, because some of them depend
        /// on the dispatcher themselves. Objects that handle no application event are skipped.
        /// </summary>
        public ApplicationEventDispatcher(Func<IEnumerable<object>> handlers)
        {
            if (handlers == null)
            {
                throw new ArgumentNullException(nameof(handlers));
            }
            m_Subjects = new Lazy<IList<Action<ApplicationEvent>>>(() => Subscribe(handlers()));
        }

        public void Dispatch(ApplicationEvent applicationEvent)
        {
            foreach (var subject in m_Subjects.Value)
            {
                subject(applicationEvent);
            }
        }

        private static IList<Action<ApplicationEvent>> Subscribe(IEnumerable<object> handlers)
        {
            // One handler may handle several event types, so it is listed once for each.
            return handlers
                .SelectMany(handler => handler.GetType().GetInterfaces()
                    .Where(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IApplicationEventHandler<>))
                    .Select(i => new { EventType = i.GetGenericArguments()[0], Handler = handler }))
                .GroupBy(h => h.EventType, h => h.Handler)
                .Select(g => (Action<ApplicationEvent>)s_SubscribeHandlers.MakeGenericMethod(g.Key).Invoke(null, new object[] { g.ToList() }))
                .ToList();
        }

        private static Action<ApplicationEvent> SubscribeHandlers<TEvent>(IList<object> handlers)
        {
            var subject = new Subject<TEvent>();
            foreach (IApplicationEventHandler<TEvent> handler in handlers)
            {
                handler.SetSubscription(subject);
            }
            return applicationEvent =>
            {
                if (applicationEvent is TEvent target)
                {
                    subject.OnNext(target);
                }
            };
        }
    }
}
