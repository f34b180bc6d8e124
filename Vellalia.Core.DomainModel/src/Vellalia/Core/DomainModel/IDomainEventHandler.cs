using System;

namespace Vellalia.Core.DomainModel
{
    /// <summary>
    /// Receives the stream of one domain event type from the dispatcher; disposing ends the
    /// subscription.
    /// </summary>
    public interface IDomainEventHandler<in T> : IEventHandler<T>, IDisposable
    {
    }
}
