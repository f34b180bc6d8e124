using Ixvivex.Core.Runtime.IoC;

namespace Ixvivex.Core.Runtime.Integration.Castle
{
    /// <summary>
    /// The platform's IoC adapter over Castle Windsor; the platform configuration names it by
    /// "Ixvivex.Core.Runtime.Integration.Castle.ContainerFactory, Ixvivex.Core.Runtime.Integration.Castle".
    /// </summary>
    public sealed class ContainerFactory : IContainerFactory
    {
        public IContainer Create(IContainerHost host)
        {
            return new WindsorContainerAdapter();
        }
    }
}
