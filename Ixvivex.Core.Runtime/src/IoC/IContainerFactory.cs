namespace Ixvivex.Core.Runtime.IoC
{
    /// <summary>
    /// Creates the IoC container of the platform; named by the setting <c>ixvivex.platform.ioc.containerAdapter</c>
    /// and created through its public parameterless constructor.
    /// </summary>
    public interface IContainerFactory
    {
        IContainer Create(IContainerHost host);
    }
}
