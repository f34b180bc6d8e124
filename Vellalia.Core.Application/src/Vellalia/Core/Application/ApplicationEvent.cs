/*
 * Defines the abstract base for application events and three parameterless lifecycle events
 * derived from it, each stamped with its local creation time.
 */
using System;

namespace Vellalia.Core.Application
{
    public abstract class ApplicationEvent
    {
        /// <summary>
        /// Captured once when the instance is constructed, using local time rather than UTC.
        /// </summary>
        public DateTime TimeStamp { get; } = DateTime.Now;
        /// <summary>
        /// Protected, so only derived event types can be created.
        /// </summary>
        protected ApplicationEvent() {}
    }

    public class ApplicationInitialized : ApplicationEvent
    {
        public ApplicationInitialized() {}
    }

    public class ApplicationShutdown : ApplicationEvent
    {
        public ApplicationShutdown() {}
    }

    public class ApplicationStarted : ApplicationEvent
    {
        public ApplicationStarted() {}
    }
}
