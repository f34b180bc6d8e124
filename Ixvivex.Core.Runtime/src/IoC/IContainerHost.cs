namespace Ixvivex.Core.Runtime.IoC
{
    /// <summary>
    /// The host (the platform) a container is created for.
    /// </summary>
    public interface IContainerHost
    {
        T Resolve<T>();

        T Resolve<T>(string id);

        bool TryResolve<T>(out T instance);

        bool Contains<T>();
    }
}
