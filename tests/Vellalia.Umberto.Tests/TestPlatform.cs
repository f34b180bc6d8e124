using System;
using System.IO;
using System.Linq;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Internal;
using Ixvivex.Persistence;
using Vellalia.Umberto.Common;

// Each platform start takes the product's data folders; tests start one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Vellalia.Umberto.Tests
{
    /// <summary>
    /// Starts the platform over the test's own folder with the runtime, the domain model, the
    /// persistence, Umberto's project model, the edition plug-ins, the cache and this test bundle,
    /// as the program joins them.
    /// </summary>
    internal static class TestPlatform
    {
        public const string CompanyName = "Vellalia Hamburg GmbH";
        public const string InternalName = "Vellalia.Umberto.Tests";

        public static readonly string BinPath = Path.GetDirectoryName(new Uri(typeof(TestPlatform).Assembly.CodeBase).LocalPath);

        /// <summary>
        /// The named assemblies join the platform too, e.g. the UI's services.
        /// </summary>
        public static Platform Start(params string[] moreAssemblies)
        {
            // Each start begins without the databases and the schema script that an earlier start
            // remembered.
            string preferences = Path.Combine(Product.GetVersionLocalApplicationDataPath(CompanyName, InternalName, "1.0.0.0"), "Preferences");
            if (Directory.Exists(preferences))
            {
                Directory.Delete(preferences, true);
            }

            ProductProvider provider = new ProductProvider("ixvivex.core.runtime.serviceLauncher")
                                           {
                                               OverrideName = "Umberto Tests",
                                               OverrideInternalName = InternalName,
                                               OverrideCompanyName = CompanyName,
                                               OverrideVersion = new ProductVersion(1, 0, 0, 0)
                                           };
            provider.ProductProperties[Ixvivex.Core.Runtime.Constants.ProductPropertyNames.UndoRedoEnabled] = true;
            // bw!MFCA derives the material type from the material group.
            provider.ProductProperties[ProductExtensions.HiddenMaterialTypesPropertyName] = true;
            provider.PlatformConfiguration.BundlePathUsage = BundlePathUsage.Replace;
            provider.PlatformConfiguration.AddBundlePath(new BundlePathConfiguration(BinPath));
            provider.PlatformConfiguration.AssemblyFilter.PositiveIncludeByDefault = false;
            foreach (string assembly in new[]
                                            {
                                                "Ixvivex.Core.Runtime.dll", "Ixvivex.Core.Runtime.Internal.dll", "Ixvivex.DomainModel.dll",
                                                "Ixvivex.DomainModel.Internal.dll", "Ixvivex.Persistence.dll", "Ixvivex.Persistence.Internal.dll",
                                                "Ixvivex.Persistence.UI.dll", "Vellalia.Umberto.dll", "Vellalia.Umberto.Common.Caching.dll",
                                                "Vellalia.Umberto.EfficiencyPlus.UI.Internal.dll", "Vellalia.Umberto.LCAPlus.UI.Internal.dll",
                                                "Vellalia.UmbertoBwMfca.UI.Internal.dll", "Vellalia.Umberto.Tests.dll"
                                            }.Concat(moreAssemblies))
            {
                provider.PlatformConfiguration.AssemblyFilter.Include(assembly);
            }

            Platform platform = new Platform(provider, new CommandLineArguments(new string[0]));
            IApplicationLaunchable launchable;
            Xunit.Assert.Equal(0, platform.Launch(out launchable));
            return platform;
        }

        /// <summary>
        /// Adds a store for a new SQLite project database file.
        /// </summary>
        public static INHibernateStore CreateStore(Platform platform, string file)
        {
            var configuration = new NHibernateStoreConfiguration(Guid.NewGuid().ToString("N"))
                                    {
                                        StoreProvider = "ixvivex.persistence.database.sqliteStore",
                                        ConnectionString = Ixvivex.Persistence.Internal.Database.Sqlite.SqliteStore.GetConnectionString(file),
                                        Tag = "default",
                                        Name = Path.GetFileNameWithoutExtension(file)
                                    };
            INHibernateStore store;
            string message;
            Xunit.Assert.True(platform.Resolve<IPersistenceService>().TryAddStore(configuration, out store, out message), message);
            return store;
        }

        /// <summary>
        /// A new empty folder for the database files of one test.
        /// </summary>
        public static string CreateTempFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), InternalName, Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
