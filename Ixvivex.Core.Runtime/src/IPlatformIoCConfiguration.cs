namespace Ixvivex.Core.Runtime
{
    public interface IPlatformIoCConfiguration
    {
        bool Debug { get; }

        /// <summary>
        /// Gets the type name of the <see cref="IoC.IContainerFactory"/> creating the container.
        /// </summary>
        string ContainerAdapter { get; }
    }
}
