using System;

namespace Vellalia.Core.Application
{
    /// <summary>
    /// Receives the stream of one application event type from the dispatcher; disposing ends the
    /// subscription.
    /// </summary>
    public interface IApplicationEventHandler<in T> : IEventHandler<T>, IDisposable
    {
    }
}
