/*
 * Declares the service class behind IPartRegistryListenerService; it adds no members to its
 * Service base.
 */
using Ixvivex.Core.Runtime;

namespace Vellalia.Umberto.Workbench.UI
{
    [Service(typeof(IPartRegistryListenerService), typeof(PartRegistryListenerService), BundleConstants.Extensions.PartRegistryListenerService, BundleConstants.Bundles.WorkbenchUI)]
    internal class PartRegistryListenerService : Service, IPartRegistryListenerService
    {
    }
}
