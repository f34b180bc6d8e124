/*
 * Works out whether a database file is SQLite or Firebird by trying to open it with each provider
 * in turn. It then builds the matching NHibernate store configuration from that provider's store
 * id and connection string. The class is registered as the component behind
 * ICreateNHibernateStoreConfiguration.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.IO;
using Ixvivex.Core.Runtime;
using Ixvivex.Persistence.Internal.Database.Firebird;
using Ixvivex.Persistence.Internal.Database.Sqlite;
using Ixvivex.Persistence.Internal.Resources;
using FirebirdSql.Data.FirebirdClient;
using NHibernate.Cfg;
using NHibernate.Linq;
using FbConnectionStringBuilder = FirebirdSql.Data.FirebirdClient.FbConnectionStringBuilder;


namespace Ixvivex.Persistence.Internal.Database
{
    [Component(typeof (ICreateNHibernateStoreConfiguration), typeof (CreateNHibernateStoreConfiguration),
        ComponentId, "ixvivex.persistence.internal")]
    internal class CreateNHibernateStoreConfiguration: ICreateNHibernateStoreConfiguration
    {
        private const string ComponentId = "ixvivex.persistence.internal.createNHibernateStoreConfiguration";
        
        private bool IsFirebirdDatabaseFile(string filename)
        {
            if (string.IsNullOrEmpty(filename)) { throw new StringArgumentException("filename"); }

            var connection = new FbConnection(FirebirdStore.GetConnectionString(filename, "localhost"));

            return TryConnect(connection);
        }

        private bool IsSqliteDatabaseFile(string filename)
        {
            if (string.IsNullOrEmpty(filename)) { throw new StringArgumentException("filename"); }

            var connection = new SQLiteConnection(SqliteStore.GetConnectionString(filename), true);
            
            return TryConnect(connection);
        }

        /// <summary>
        /// Any exception while opening counts as "not this format" instead of propagating. The
        /// finally block closes and then disposes the connection on both the success and the
        /// failure path, including after a failed Open.
        /// </summary>
        private bool TryConnect(IDbConnection connection)
        {
            try
            {
                connection.Open();
                return connection.State == ConnectionState.Open;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                connection.Close();
                connection.Dispose();
            }
        }

        /// <summary>
        /// SQLite is tried first and Firebird second, so the first provider that opens the file
        /// wins; a file that neither opens raises NotSupportedException. FullName resolves a
        /// relative path against the current directory before probing. binaryGuids affects only the
        /// SQLite connection string.
        /// </summary>
        public NHibernateStoreConfiguration Create(string databaseFilename, string databaseKind, bool binaryGuids = false)
        {
            FileInfo fileInfo = new FileInfo(databaseFilename);

            if (IsSqliteDatabaseFile(fileInfo.FullName))
            {
                return NHibernateStoreConfiguration.FromFile(fileInfo, "ixvivex.persistence.database.sqliteStore", SqliteStore.GetConnectionString(fileInfo.FullName, binaryGuids), databaseKind);
            }

            if (IsFirebirdDatabaseFile(fileInfo.FullName))
            {
                return NHibernateStoreConfiguration.FromFile(fileInfo, "ixvivex.persistence.database.firebirdStore", FirebirdStore.GetConnectionString(fileInfo.FullName), databaseKind);
            }

            throw new NotSupportedException("Unhandled or unknown database format in file " + databaseFilename);
        }
	}
}
