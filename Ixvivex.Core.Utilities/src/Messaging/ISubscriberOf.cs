namespace Ixvivex.Core.Utilities.Messaging
{
    /// <summary>
    /// Defines an interface for a subscriber of a certain event type.
    /// </summary>
    /// <typeparam name="TEvent">The event's type.</typeparam>
    public interface ISubscriberOf<TEvent>
    {
        /// <summary>
        /// Receives an event for processing.
        /// </summary>
        /// <param name="e">The event that was received.</param>
        void Receive(TEvent e);
    }
}
