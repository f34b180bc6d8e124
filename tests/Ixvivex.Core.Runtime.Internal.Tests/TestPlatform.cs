using System.IO;

// Each platform start takes the product's data folders; tests start one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Ixvivex.Core.Runtime.Internal.Tests
{
    /// <summary>
    /// The test host is the entry assembly, so the tests name the product and point the bundle path
    /// at the shared output folder.
    /// </summary>
    internal static class TestPlatform
    {
        public const string CompanyName = "Vellalia Hamburg GmbH";
        public const string InternalName = "Ixvivex.Core.Runtime.Internal.Tests";

        /// <summary>
        /// The folder the test assembly was built to, not the copy the test runner loads it from.
        /// </summary>
        public static readonly string BinPath = Path.GetDirectoryName(new System.Uri(typeof(TestPlatform).Assembly.CodeBase).LocalPath);

        /// <summary>The program's own folder (the repo's bin/), where the start program runs.</summary>
        public static readonly string ProgramBinPath = Path.GetFullPath(Path.Combine(BinPath, "..", "..", "..", "bin"));

        public static ProductProvider CreateProvider()
        {
            ProductProvider provider = new ProductProvider("ixvivex.core.runtime.serviceLauncher")
                                           {
                                               OverrideName = "Runtime Tests",
                                               OverrideInternalName = InternalName,
                                               OverrideCompanyName = CompanyName,
                                               OverrideVersion = new ProductVersion(1, 0, 0, 0)
                                           };
            provider.PlatformConfiguration.BundlePathUsage = BundlePathUsage.Replace;
            provider.PlatformConfiguration.AddBundlePath(new BundlePathConfiguration(BinPath));
            // Only the runtime's own bundles and this one, whatever else the shared folder holds.
            provider.PlatformConfiguration.AssemblyFilter.PositiveIncludeByDefault = false;
            provider.PlatformConfiguration.AssemblyFilter.Include("Ixvivex.Core.Runtime.dll");
            provider.PlatformConfiguration.AssemblyFilter.Include("Ixvivex.Core.Runtime.Internal.dll");
            provider.PlatformConfiguration.AssemblyFilter.Include("Ixvivex.Core.Runtime.Internal.Tests.dll");
            return provider;
        }

        /// <summary>
        /// Launches the service launcher and keeps the platform up for the caller to use and dispose.
        /// </summary>
        public static Platform Start()
        {
            return Start(CreateProvider());
        }

        public static Platform Start(ProductProvider provider)
        {
            Platform platform = new Platform(provider, new CommandLineArguments(new string[0]));
            IApplicationLaunchable launchable;
            int exitCode = platform.Launch(out launchable);
            Xunit.Assert.Equal(0, exitCode);
            return platform;
        }
    }
}
