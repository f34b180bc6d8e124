using System;
using System.IO;
using System.Linq;
using Ixvivex.Core.Runtime.Internal;
using Ixvivex.Persistence;
using Ixvivex.Persistence.Internal.Database.Sqlite;

/// <summary>
/// The project databases of a test, opened and closed as the database commands do.
/// </summary>
internal static partial class TestPlatform
{
    /// <summary>
    /// Adds a store for a project database file, created when missing, as the new database command
    /// does (SQLite unless told otherwise).
    /// </summary>
    public static INHibernateStore CreateStore(Platform platform, string file, string storeProvider = null, string connectionString = null)
    {
        return CreateStore(platform.Resolve<IPersistenceService>(), file, storeProvider, connectionString);
    }

    public static INHibernateStore CreateStore(IPersistenceService service, string file, string storeProvider = null, string connectionString = null)
    {
        var configuration = new NHibernateStoreConfiguration(Guid.NewGuid().ToString("N"))
                                {
                                    StoreProvider = storeProvider ?? "ixvivex.persistence.database.sqliteStore",
                                    ConnectionString = connectionString ?? SqliteStore.GetConnectionString(file),
                                    Tag = "default",
                                    Name = Path.GetFileNameWithoutExtension(file)
                                };
        INHibernateStore store;
        string message;
        Xunit.Assert.True(service.TryAddStore(configuration, out store, out message), message);
        return store;
    }

    /// <summary>
    /// Closes the open stores (and so takes them out of the preferences the next start reopens).
    /// </summary>
    public static void CloseStores(IPersistenceService service)
    {
        foreach (INHibernateStore store in service.Stores.ToList())
        {
            service.RemoveStore(store);
        }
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
