using System;

namespace Ixvivex.Core.Runtime.Internal
{
    /// <summary>
    /// A service the platform puts into the container before the bundles' services: either an
    /// instance, or an implementation type for the container to build.
    /// </summary>
    internal sealed class PredefinedService
    {
        public PredefinedService(string id, Type service, Type implementation, object instance)
        {
            Id = id;
            Service = service;
            Implementation = implementation;
            ServiceInstance = instance;
        }

        public PredefinedService(string id, Type service, Type implementation)
            : this(id, service, implementation, null)
        {
        }

        public string Id { get; private set; }

        public Type Service { get; private set; }

        public Type Implementation { get; private set; }

        public object ServiceInstance { get; private set; }
    }
}
