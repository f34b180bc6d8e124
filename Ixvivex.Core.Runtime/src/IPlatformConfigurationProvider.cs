using System.Collections.Generic;
using Ixvivex.Core.Runtime.Filters;

namespace Ixvivex.Core.Runtime
{
    /// <summary>
    /// Supplies the settings the platform configuration is built from.
    /// </summary>
    public interface IPlatformConfigurationProvider
    {
        /// <summary>
        /// Gets the <c>ixvivex.platform.*</c> settings.
        /// </summary>
        IDictionary<string, string> Properties { get; }

        BundlePathUsage BundlePathUsage { get; }

        /// <summary>
        /// Gets the id of the application launchable extension.
        /// </summary>
        string ApplicationLaunchable { get; }

        StringFilterSet AssemblyFilter { get; }

        StringFilterSet BundleFilter { get; }

        StringFilterSet ExtensionFilter { get; }

        StringFilterSet ExtensionPointFilter { get; }

        IEnumerable<BundlePathConfiguration> BundlePaths { get; }
    }
}
