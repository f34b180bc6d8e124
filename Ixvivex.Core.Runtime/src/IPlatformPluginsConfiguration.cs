/*
 * Plugin-loading settings: the bundle search paths and how they are used, and whether scanning
 * runs in a second AppDomain. It also holds include/exclude filters for assemblies, bundles,
 * extensions and extension points.
 */
using System.Collections.Generic;
using Ixvivex.Core.Runtime.Filters;

namespace Ixvivex.Core.Runtime
{
    public interface IPlatformPluginsConfiguration
    {
        bool Debug { get; }

        IEnumerable<BundlePathConfiguration> BundlePaths { get; }

        BundlePathUsage BundlePathUsage { get; }

        bool ScanForBundlesInSecondAppDomain { get; }

        IIncludeExcludeFilterSet<string> AssemblyFilter { get; }

        IIncludeExcludeFilterSet<string> BundleFilter { get; }

        IIncludeExcludeFilterSet<string> ExtensionFilter { get; }

        IIncludeExcludeFilterSet<string> ExtensionPointFilter { get; }
    }
}
