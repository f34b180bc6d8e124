/*
 * Checks that the application and domain event dispatchers hand each event to the consumers
 * registered for its type. Each dispatcher takes a function that yields candidate handlers. The
 * recording consumers keep every event they get, so the tests compare lists of received instances.
 */
using System.Collections.Generic;
using Vellalia.Core.Application.Handlers;
using Vellalia.Core.DomainModel;
using Vellalia.Core.DomainModel.Handlers;
using Xunit;

namespace Vellalia.Core.Application.Tests
{
    public class EventDispatcherTests
    {
        private class CalculationStarted : ApplicationEvent
        {
        }

        /// <summary>
        /// Generic over the event type, so one class can listen for a single event type or, with
        /// ApplicationEvent itself, for all of them.
        /// </summary>
        private class RecordApplicationEvents<TEvent> : ApplicationEventConsumer<TEvent>
            where TEvent : ApplicationEvent
        {
            public readonly List<TEvent> Received = new List<TEvent>();

            protected override void Handle(TEvent source)
            {
                Received.Add(source);
            }
        }

        private class ProcessSpecified : DomainEvent
        {
        }

        private class RecordDomainEvents<TEvent> : DomainEventConsumer<TEvent>
            where TEvent : DomainEvent
        {
            public readonly List<TEvent> Received = new List<TEvent>();

            protected override void Handle(TEvent source)
            {
                Received.Add(source);
            }
        }

        [Fact]
        public void ApplicationEventsReachTheHandlersOfTheirType()
        {
            var started = new RecordApplicationEvents<ApplicationStarted>();
            var all = new RecordApplicationEvents<ApplicationEvent>();
            // The plain object is no consumer, and the test expects it to be passed over without
            // an error.
            var dispatcher = new ApplicationEventDispatcher(() => new object[] { started, all, new object() });

            var applicationStarted = new ApplicationStarted();
            var calculationStarted = new CalculationStarted();
            dispatcher.Dispatch(applicationStarted);
            dispatcher.Dispatch(calculationStarted);

            Assert.Equal(new[] { applicationStarted }, started.Received);
            // The base-type consumer gets both events in dispatch order, including the
            // CalculationStarted subtype that no specific consumer listens for.
            Assert.Equal(new ApplicationEvent[] { applicationStarted, calculationStarted }, all.Received);
        }

        [Fact]
        public void DomainEventsReachTheHandlersOfTheirType()
        {
            var specified = new RecordDomainEvents<ProcessSpecified>();
            var dispatcher = new DomainEventDispatcher(() => new object[] { specified });

            var processSpecified = new ProcessSpecified();
            dispatcher.Dispatch(processSpecified);

            Assert.Equal(new[] { processSpecified }, specified.Received);
        }

        [Fact]
        public void DisposedHandlerReceivesNoMoreEvents()
        {
            var started = new RecordApplicationEvents<ApplicationStarted>();
            var dispatcher = new ApplicationEventDispatcher(() => new object[] { started });
            dispatcher.Dispatch(new ApplicationStarted());

            // The factory still returns the disposed consumer, so Dispose on the consumer is what
            // must keep the second event from being recorded.
            started.Dispose();
            dispatcher.Dispatch(new ApplicationStarted());

            Assert.Single(started.Received);
        }
    }
}
