using System;
using System.Collections;

namespace Ixvivex.Core.Runtime.IoC
{
    /// <summary>
    /// The IoC container of the platform: components are registered under an id and a service type and
    /// resolved with their dependencies injected.
    /// </summary>
    public interface IContainer : IServiceProvider, IDisposable
    {
        /// <summary>
        /// Gets whether the container is being disposed.
        /// </summary>
        bool Disposing { get; }

        object this[Type service] { get; }

        object this[string id] { get; }

        /// <summary>
        /// Registers an existing instance.
        /// </summary>
        void Add(string id, object instance, Type service);

        /// <summary>
        /// Registers an implementation type as singleton.
        /// </summary>
        void Add(string id, Type implementation, Type service);

        void Add(string id, Type implementation, Type service, ComponentLifestyle lifestyle);

        bool Remove(string id);

        T Resolve<T>();

        T Resolve<T>(string id);

        object Resolve(string id);

        object Resolve(string id, Type service);

        /// <summary>
        /// Resolves a component, passing constructor arguments by parameter name.
        /// </summary>
        object Resolve(string id, IDictionary arguments);

        object Resolve(Type service);

        bool Contains<T>();

        bool Contains(string id);

        bool Contains(Type service);
    }
}
