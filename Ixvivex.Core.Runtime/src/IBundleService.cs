/*
 * Looks up bundles by id, and extension and extension point configurations by their ids;
 * TryGetBundleForExtension finds the bundle for an extension id, reporting success through its
 * bool.
 */
using System.Collections.Generic;

namespace Ixvivex.Core.Runtime
{
    public interface IBundleService
    {
        IEnumerable<IBundle> Bundles { get; }

        IBundle GetBundle(string bundleId);

        IExtensionPointConfiguration GetExtensionPointConfiguration(string extensionPointId);

        IExtensionConfiguration GetExtensionConfiguration(string extensionId);

        bool TryGetBundle(string bundleId, out IBundle bundle);

        bool TryGetBundleForExtension(string extensionId, out IBundle bundle);
    }
}
