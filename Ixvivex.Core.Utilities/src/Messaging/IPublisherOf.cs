namespace Ixvivex.Core.Utilities.Messaging
{
    /// <summary>
    /// Defines an interface for an event publisher.
    /// </summary>
    /// <typeparam name="TEvent">The published event's type.</typeparam>
    public interface IPublisherOf<TEvent>
    {
        /// <summary>
        /// Adds a publishment instance as a possible publisher of a certain event.
        /// </summary>
        /// <remarks>Publishments should be provided such that a receiver can define either itself as a publisher for 
        /// specific events or make the underlying system find a matching publisher instance.</remarks>
        /// <param name="value">The publishment instance.</param>
        void RegisterPublisher(IPublishment<TEvent> value);
    }
}
