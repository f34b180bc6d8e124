/*
 * A bundle with identity, metadata, assembly and state, plus the extension and extension point
 * configurations it declares, which the two Add methods extend. Activate receives a callback that
 * turns a type string into an instance, so object creation stays with the caller; Deactivate pairs
 * with it.
 */
using System.Collections.Generic;
using System.Reflection;

namespace Ixvivex.Core.Runtime
{
    public interface IBundle : IRuntimePart, IIdentifiable<string>
    {
        BundleUri Uri { get; }

        string Name { get; }

        string Description { get; }

        IEnumerable<IExtensionConfiguration> ExtensionConfigurations { get; }

        IEnumerable<IExtensionPointConfiguration> ExtensionPointConfigurations { get; }

        BundleState State { get; }

        Assembly Assembly { get; }

        void Activate(System.Func<string, object> createInstanceFromTypeString);

        void Deactivate();

        void AddExtensionPointConfiguration(IExtensionPointConfiguration cfg);

        void AddExtensionConfiguration(IExtensionConfiguration cfg);
    }
}
