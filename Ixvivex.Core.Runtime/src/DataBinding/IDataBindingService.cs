/*
 * Declares the service that creates data providers and data links, by id or by implementation
 * type, and keeps the registered links. It also exposes the message bus over which links and
 * providers exchange data change messages.
 */
using System;

namespace Ixvivex.Core.Runtime.DataBinding
{
    /// <summary>
    /// Creates and keeps the data links and data providers.
    /// </summary>
    public interface IDataBindingService
    {
        IMessageBus MessageBus { get; }

        Ixvivex.Core.Utilities.IReadOnlyCollection<IDataLink> RegisteredDataLinks { get; }

        IDataProvider CreateDataProvider(string id);

        IDataProvider CreateDataProvider(Type implementation);

        IDataLink CreateDataLink(string id, object source);

        IDataLink CreateDataLink(Type implementation, object source);

        IDataLink[] FindDataLinksForSource(object source);

        void RegisterDataLink(IDataLink link);

        void UnregisterDataLink(IDataLink link);
    }
}
