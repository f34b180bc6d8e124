using System.IO;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Internal;

// Each platform start takes the product's data folders; tests start one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Ixvivex.UI.Internal.Tests
{
    /// <summary>
    /// Starts the platform the way the start program does, with the runtime's bundles, the UI API,
    /// the UI services and this test bundle.
    /// </summary>
    internal static class TestPlatform
    {
        public const string CompanyName = "Vellalia Hamburg GmbH";
        public const string InternalName = "Ixvivex.UI.Internal.Tests";

        /// <summary>
        /// The folder the test assembly was built to, not the copy the test runner loads it from.
        /// </summary>
        public static readonly string BinPath = Path.GetDirectoryName(new System.Uri(typeof(TestPlatform).Assembly.CodeBase).LocalPath);

        public static ProductProvider CreateProvider()
        {
            ProductProvider provider = new ProductProvider("ixvivex.core.runtime.serviceLauncher")
                                           {
                                               OverrideName = "UI Tests",
                                               OverrideInternalName = InternalName,
                                               OverrideCompanyName = CompanyName,
                                               OverrideVersion = new ProductVersion(1, 0, 0, 0)
                                           };
            provider.ProductProperties[Core.Runtime.Constants.ProductPropertyNames.UndoRedoEnabled] = true;
            provider.PlatformConfiguration.BundlePathUsage = BundlePathUsage.Replace;
            provider.PlatformConfiguration.AddBundlePath(new BundlePathConfiguration(BinPath));
            provider.PlatformConfiguration.AssemblyFilter.PositiveIncludeByDefault = false;
            provider.PlatformConfiguration.AssemblyFilter.Include("Ixvivex.Core.Runtime.dll");
            provider.PlatformConfiguration.AssemblyFilter.Include("Ixvivex.Core.Runtime.Internal.dll");
            provider.PlatformConfiguration.AssemblyFilter.Include("Ixvivex.UI.dll");
            provider.PlatformConfiguration.AssemblyFilter.Include("Ixvivex.UI.Internal.dll");
            provider.PlatformConfiguration.AssemblyFilter.Include("Ixvivex.UI.Internal.Tests.dll");
            return provider;
        }

        public static Platform Start()
        {
            return Start(CreateProvider());
        }

        /// <summary>
        /// Launches the service launcher and keeps the platform up for the caller to use and dispose.
        /// </summary>
        public static Platform Start(ProductProvider provider)
        {
            Platform platform = new Platform(provider, new CommandLineArguments(new string[0]));
            IApplicationLaunchable launchable;
            Xunit.Assert.Equal(0, platform.Launch(out launchable));
            return platform;
        }

        public static T GetService<T>(this Platform platform)
        {
            return platform.Resolve<IServiceRegistry>().GetService<T>();
        }
    }
}
