using System;
using System.IO;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Internal;

// Each platform start takes the product's data folders, and the forms share one display and the
// clipboard; tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the platform the way the start program does, over the test's own folder. The test host is
/// the entry assembly, so the tests name the product. Linked into test projects of other namespaces,
/// hence in none; a project adds its own members in a part of its own.
/// </summary>
internal static partial class TestPlatform
{
    public const string CompanyName = "Vellalia Hamburg GmbH";

    /// <summary>The product's internal name: the test assembly's.</summary>
    public static readonly string InternalName = typeof(TestPlatform).Assembly.GetName().Name;

    /// <summary>
    /// The folder the test assembly was built to, not the copy the test runner loads it from.
    /// </summary>
    public static readonly string BinPath = Path.GetDirectoryName(new Uri(typeof(TestPlatform).Assembly.CodeBase).LocalPath);

    /// <summary>
    /// The service launcher's product, set up by <see cref="Configure"/>.
    /// </summary>
    public static ProductProvider CreateProvider(string name, bool undoRedo, params string[] assemblies)
    {
        return Configure(new ProductProvider("ixvivex.core.runtime.serviceLauncher"), name, undoRedo, assemblies);
    }

    /// <summary>
    /// Names the product and has it take the bundles of the named assemblies (without ".dll") from
    /// the test's folder, whatever else the folder holds; all of them when none is named.
    /// </summary>
    public static ProductProvider Configure(ProductProvider provider, string name, bool undoRedo, params string[] assemblies)
    {
        provider.OverrideName = name;
        provider.OverrideInternalName = InternalName;
        provider.OverrideCompanyName = CompanyName;
        provider.OverrideVersion = new ProductVersion(1, 0, 0, 0);
        if (undoRedo)
        {
            provider.ProductProperties[Constants.ProductPropertyNames.UndoRedoEnabled] = true;
        }
        provider.PlatformConfiguration.BundlePathUsage = BundlePathUsage.Replace;
        provider.PlatformConfiguration.AddBundlePath(new BundlePathConfiguration(BinPath));
        provider.PlatformConfiguration.AssemblyFilter.PositiveIncludeByDefault = assemblies.Length == 0;
        foreach (string assembly in assemblies)
        {
            provider.PlatformConfiguration.AssemblyFilter.Include(assembly + ".dll");
        }
        return provider;
    }

    /// <summary>
    /// Launches the product and keeps the platform up for the caller to use and dispose.
    /// </summary>
    public static Platform Start(ProductProvider provider)
    {
        Platform platform = new Platform(provider, new CommandLineArguments(new string[0]));
        IApplicationLaunchable launchable;
        Xunit.Assert.Equal(0, platform.Launch(out launchable));
        return platform;
    }
}
