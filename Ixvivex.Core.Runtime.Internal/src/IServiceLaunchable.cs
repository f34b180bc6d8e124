namespace Ixvivex.Core.Runtime.Internal
{
    /// <summary>
    /// A launchable that runs on the platform's container and resolves services from it.
    /// </summary>
    internal interface IServiceLaunchable
    {
        IoC.IContainer Container { get; }

        T Resolve<T>();
    }
}
