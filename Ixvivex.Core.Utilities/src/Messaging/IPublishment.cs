namespace Ixvivex.Core.Utilities.Messaging
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Defines an interface for a publishment of a certain event type.
    /// </summary>
    /// <typeparam name="TEvent">The event's type.</typeparam>
    public interface IPublishment<TEvent>
    {
        /// <summary>
        /// Sends a new event.
        /// </summary>
        /// <param name="e">The event to send.</param>
        void Send(TEvent e);

        /// <summary>
        /// Sends a new event by calling the given delegate that will return the event to send.
        /// </summary>
        /// <param name="createEvent">The delegate that creates the event to send.</param>
        void Send(Func<TEvent> createEvent);
        
        /// <summary>
        /// Sends a number of events subsequently.
        /// </summary>
        /// <param name="events">The events to send.</param>
        void Send(IEnumerable<TEvent> events);

        /// <summary>
        /// Determines whether this publishment belongs to the specified source.
        /// </summary>
        /// <param name="source">The source to check for publishment ownership.</param>
        /// <returns>
        /// <c>True</c> if this publishment belongs to the exact given source instance, otherwise <c>False</c>.
        /// </returns>
        bool Of(object source);
    }
}
