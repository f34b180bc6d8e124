/*
 * An extension point: name, owning bundle id, description and the extensions registered on it.
 */
using System.Collections.Generic;

namespace Ixvivex.Core.Runtime
{
    public interface IExtensionPoint : IRuntimePart, IIdentifiable<string>
    {
        string Name { get; }

        string BundleId { get; }

        string Description { get; }

        IEnumerable<IExtension> Extensions { get; }
    }
}
