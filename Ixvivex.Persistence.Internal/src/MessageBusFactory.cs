using Ixvivex.Core.Runtime;
using Ixvivex.DomainModel.MessageBus;

namespace Ixvivex.Persistence.Internal
{
    /// <summary>
    /// IMessageBusFactory implementation
    /// </summary>
    [Component(typeof(IMessageBusFactory), typeof(MessageBusFactory), Id, "ixvivex.persistence.internal")]
    internal class MessageBusFactory : IMessageBusFactory
    {
        /// <summary>
        /// Component Id
        /// </summary>
        private const string Id = "ixvivex.persistence.internal.messageBusFactory";

        /// <summary>
        /// Creates a MessageBus object
        /// </summary>
        /// <returns>IMessageBus</returns>
        public IMessageBus CreateMessageBus()
        {
            // Each call returns a new bus. Nothing is cached, so callers never share a bus through
            // this factory.
            return new Persistence.Internal.MessageBus();
        }
    }
}
