using System;
using System.IO;
using System.Linq;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Internal;

// Each platform start takes the product's data folders; tests start one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Ixvivex.Persistence.Tests
{
    /// <summary>
    /// Starts the platform over the test's own folder with the runtime, the domain model, the
    /// persistence bundles and this test bundle, as the program joins them.
    /// </summary>
    internal static class TestPlatform
    {
        public const string CompanyName = "Vellalia Hamburg GmbH";
        public const string InternalName = "Ixvivex.Persistence.Tests";

        public static readonly string BinPath = Path.GetDirectoryName(new Uri(typeof(TestPlatform).Assembly.CodeBase).LocalPath);

        public static Platform Start()
        {
            ProductProvider provider = new ProductProvider("ixvivex.core.runtime.serviceLauncher")
                                           {
                                               OverrideName = "Persistence Tests",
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
            provider.PlatformConfiguration.AssemblyFilter.Include("Ixvivex.DomainModel.dll");
            provider.PlatformConfiguration.AssemblyFilter.Include("Ixvivex.DomainModel.Internal.dll");
            provider.PlatformConfiguration.AssemblyFilter.Include("Ixvivex.Persistence.dll");
            provider.PlatformConfiguration.AssemblyFilter.Include("Ixvivex.Persistence.Internal.dll");
            provider.PlatformConfiguration.AssemblyFilter.Include("Ixvivex.Persistence.UI.dll");
            provider.PlatformConfiguration.AssemblyFilter.Include("Ixvivex.Persistence.Tests.dll");

            Platform platform = new Platform(provider, new CommandLineArguments(new string[0]));
            IApplicationLaunchable launchable;
            Xunit.Assert.Equal(0, platform.Launch(out launchable));
            return platform;
        }

        /// <summary>
        /// Starts the platform and closes the stores that earlier tests left open.
        /// </summary>
        public static Platform StartWithoutStores()
        {
            Platform platform = Start();
            IPersistenceService service = platform.Resolve<IPersistenceService>();
            foreach (INHibernateStore store in service.Stores.ToList())
            {
                service.RemoveStore(store);
            }

            return platform;
        }

        /// <summary>
        /// Adds a store for a project database file, created when missing, as the new database
        /// command does (SQLite unless told otherwise).
        /// </summary>
        public static INHibernateStore CreateStore(Platform platform, string file)
        {
            return CreateStore(platform, file, "ixvivex.persistence.database.sqliteStore", Internal.Database.Sqlite.SqliteStore.GetConnectionString(file));
        }

        public static INHibernateStore CreateStore(Platform platform, string file, string storeProvider, string connectionString)
        {
            var configuration = new NHibernateStoreConfiguration(Guid.NewGuid().ToString("N"))
                                    {
                                        StoreProvider = storeProvider,
                                        ConnectionString = connectionString,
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
            string folder = Path.Combine(Path.GetTempPath(), "Ixvivex.Persistence.Tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
