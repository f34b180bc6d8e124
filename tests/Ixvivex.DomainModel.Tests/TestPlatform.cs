using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Internal;

// Each platform start takes the product's data folders; tests start one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Ixvivex.DomainModel.Tests
{
    /// <summary>
    /// Starts the platform over the test's own folder with the runtime, the domain model, the
    /// persistence bundles and this test bundle. The database stores (the persistence service, its
    /// store provider and undo link) stay out: these tests use a store without a database.
    /// </summary>
    internal static class TestPlatform
    {
        public static readonly string BinPath = System.IO.Path.GetDirectoryName(new System.Uri(typeof(TestPlatform).Assembly.CodeBase).LocalPath);

        public static Platform Start()
        {
            ProductProvider provider = new ProductProvider("ixvivex.core.runtime.serviceLauncher")
                                           {
                                               OverrideName = "Domain Model Tests",
                                               OverrideInternalName = "Ixvivex.DomainModel.Tests",
                                               OverrideCompanyName = "Vellalia Hamburg GmbH",
                                               OverrideVersion = new ProductVersion(1, 0, 0, 0)
                                           };
            provider.PlatformConfiguration.BundlePathUsage = BundlePathUsage.Replace;
            provider.PlatformConfiguration.AddBundlePath(new BundlePathConfiguration(BinPath));
            provider.PlatformConfiguration.AssemblyFilter.PositiveIncludeByDefault = false;
            provider.PlatformConfiguration.AssemblyFilter.Include("Ixvivex.Core.Runtime.dll");
            provider.PlatformConfiguration.AssemblyFilter.Include("Ixvivex.Core.Runtime.Internal.dll");
            provider.PlatformConfiguration.AssemblyFilter.Include("Ixvivex.DomainModel.dll");
            provider.PlatformConfiguration.AssemblyFilter.Include("Ixvivex.DomainModel.Internal.dll");
            provider.PlatformConfiguration.AssemblyFilter.Include("Ixvivex.Persistence.dll");
            provider.PlatformConfiguration.AssemblyFilter.Include("Ixvivex.Persistence.Internal.dll");
            provider.PlatformConfiguration.AssemblyFilter.Include("Ixvivex.DomainModel.Tests.dll");
            provider.PlatformConfiguration.ExtensionFilter.Exclude("ixvivex.persistence.persistenceService");
            provider.PlatformConfiguration.ExtensionFilter.Exclude("ixvivex.persistence.internal.persistencedomainstoreprovider");
            provider.PlatformConfiguration.ExtensionFilter.Exclude("ixvivex.persistence.internal.persistenceToUndoRedoTransactionLinkService");

            Platform platform = new Platform(provider, new CommandLineArguments(new string[0]));
            IApplicationLaunchable launchable;
            Xunit.Assert.Equal(0, platform.Launch(out launchable));
            return platform;
        }
    }
}
