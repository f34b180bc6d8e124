/*
 * Supplies the SQLite connection string from a builder created once for the default database file,
 * with format version 3, non-binary GUID storage and pooling enabled. Each read of
 * ConnectionString passes the data source through StoreAdministration again, which may create its
 * directory or append the default extension, and stores the result in the cached builder.
 */
using System.Data.Common;
using System.Data.SQLite;
using Ixvivex.Core.Utilities;

namespace Ixvivex.Persistence.Internal.Database.Sqlite
{
  internal sealed class SqliteConnectionStringHelper : IConnectionStringHelper
  {
    private readonly StoreAdministration m_StoreAdministration;
    private DbConnectionStringBuilder m_ConnectionStringBuilder;

    public SqliteConnectionStringHelper()
    {
      m_StoreAdministration = new StoreAdministration();
    }

    public DbConnectionStringBuilder ConnectionStringBuilder
    {
      get
      {
        if (m_ConnectionStringBuilder == null)
        {
          var builder = new SQLiteConnectionStringBuilder
                        {
                          DataSource = m_StoreAdministration.PrepareDatabaseFilename(PersistenceConfigurableSettings.GetDefaultDatabaseBaseFilename),
                          Version = 3,
                          BinaryGUID = false,
                          Pooling = true
                        };
          m_ConnectionStringBuilder = builder;
        }

        return m_ConnectionStringBuilder;
      }
    }

    public string ConnectionString
    {
      get
      {
        var connectionStringBuilder = (SQLiteConnectionStringBuilder)ConnectionStringBuilder;

        // A full path that already has an extension comes back unchanged, so repeated reads keep
        // the same data source.
        connectionStringBuilder.DataSource = m_StoreAdministration.PrepareDatabaseFilename(connectionStringBuilder.DataSource);

        return connectionStringBuilder.ConnectionString;
      }
    }
  }
}
