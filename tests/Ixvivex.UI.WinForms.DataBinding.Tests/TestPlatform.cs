using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Internal;

// Each platform start takes the product's data folders; tests start one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Ixvivex.UI.WinForms.DataBinding.Tests
{
    /// <summary>
    /// Starts the platform over the test's own folder with the runtime, the data-binding bundles
    /// and this test bundle (its bundle.xml holds a property filter configuration).
    /// </summary>
    internal static class TestPlatform
    {
        public static readonly string BinPath = System.IO.Path.GetDirectoryName(new System.Uri(typeof(TestPlatform).Assembly.CodeBase).LocalPath);

        public static Platform Start()
        {
            ProductProvider provider = new ProductProvider("ixvivex.core.runtime.serviceLauncher")
                                           {
                                               OverrideName = "Data Binding Tests",
                                               OverrideInternalName = "Ixvivex.UI.WinForms.DataBinding.Tests",
                                               OverrideCompanyName = "Vellalia Hamburg GmbH",
                                               OverrideVersion = new ProductVersion(1, 0, 0, 0)
                                           };
            provider.ProductProperties[Constants.ProductPropertyNames.UndoRedoEnabled] = true;
            provider.PlatformConfiguration.BundlePathUsage = BundlePathUsage.Replace;
            provider.PlatformConfiguration.AddBundlePath(new BundlePathConfiguration(BinPath));
            provider.PlatformConfiguration.AssemblyFilter.PositiveIncludeByDefault = false;
            provider.PlatformConfiguration.AssemblyFilter.Include("Ixvivex.Core.Runtime.dll");
            provider.PlatformConfiguration.AssemblyFilter.Include("Ixvivex.Core.Runtime.Internal.dll");
            provider.PlatformConfiguration.AssemblyFilter.Include("Ixvivex.UI.WinForms.DataBinding.dll");
            provider.PlatformConfiguration.AssemblyFilter.Include("Ixvivex.UI.WinForms.DataBinding.Internal.dll");
            provider.PlatformConfiguration.AssemblyFilter.Include("Ixvivex.UI.WinForms.DataBinding.Tests.dll");

            Platform platform = new Platform(provider, new CommandLineArguments(new string[0]));
            IApplicationLaunchable launchable;
            Xunit.Assert.Equal(0, platform.Launch(out launchable));
            return platform;
        }
    }
}
