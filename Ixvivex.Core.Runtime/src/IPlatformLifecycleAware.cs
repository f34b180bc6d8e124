namespace Ixvivex.Core.Runtime
{
    /// <summary>
    /// A service told when the platform has started all services.
    /// </summary>
    public interface IPlatformLifecycleAware
    {
        void PlatformInitialized();
    }
}
