/*
 * Supplies the Firebird connection string from a builder that is built once from the default
 * database file name and then cached. For embedded servers, each read of ConnectionString passes
 * the database path through StoreAdministration again, which may create its directory and add the
 * default extension.
 */
using System.Data.Common;
using FirebirdSql.Data.FirebirdClient;

namespace Ixvivex.Persistence.Internal.Database.Firebird
{
  internal sealed class FirebirdConnectionStringHelper : IConnectionStringHelper
  {
    private readonly StoreAdministration m_StoreAdministration;
    private DbConnectionStringBuilder m_ConnectionStringBuilder;

    public FirebirdConnectionStringHelper()
    {
      m_StoreAdministration = new StoreAdministration();
    }

    public DbConnectionStringBuilder ConnectionStringBuilder
    {
      get
      {
        // The builder is built on first access only, so a later change to the default file name
        // setting does not reach it.
        if (m_ConnectionStringBuilder == null)
        {
          var dbFileName = m_StoreAdministration.PrepareDatabaseFilename(PersistenceConfigurableSettings.GetDefaultDatabaseBaseFilename);
          m_ConnectionStringBuilder = new FbConnectionStringBuilder(FirebirdStore.GetConnectionString(dbFileName));
        }

        return m_ConnectionStringBuilder;
      }
    }

    public string ConnectionString
    {
      get
      {
        var connectionStringBuilder = (FbConnectionStringBuilder)ConnectionStringBuilder;

        // Only embedded mode uses a local file, so other server types keep their Database value
        // unchanged. The prepared path is written back into the cached builder and stays there for
        // later callers.
        if (connectionStringBuilder.ServerType == FbServerType.Embedded)
        {
          connectionStringBuilder.Database = m_StoreAdministration.PrepareDatabaseFilename(connectionStringBuilder.Database);
        }

        return connectionStringBuilder.ConnectionString;
      }
    }
  }
}
