using System;

namespace Ixvivex.Core.Runtime
{
    /// <summary>
    /// Gives access to the services (and other components) of the platform.
    /// </summary>
    public interface IServiceRegistry : IServiceProvider
    {
        bool HasService(string id);

        bool HasService(Type serviceType);

        bool HasService<T>();

        T GetService<T>();

        T GetService<T>(string id);

        bool TryGetService(Type serviceType, out object service);

        bool TryGetService<T>(out T service);

        bool TryGetService(Type serviceType, string id, out object service);

        bool TryGetService<T>(string id, out T service);

        bool TryGetService(string id, out object service);
    }
}
