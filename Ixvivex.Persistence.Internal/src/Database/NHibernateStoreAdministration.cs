/*
 * Base for database administration on top of NHibernate, with creation and initialisation left to
 * subclasses. It offers two ways to build a schema from an NHibernate configuration. One generates
 * the DDL with SchemaExport, runs it and writes it to a script file. The other replays such a
 * script statement by statement over a raw connection built from the configuration's properties.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using NHibernate.Cfg;
using NHibernate.Connection;
using NHibernate.Dialect;
using NHibernate.Driver;
using NHibernate.Tool.hbm2ddl;
using Ixvivex.Core.Runtime;

namespace Ixvivex.Persistence.Internal.Database
{
  public abstract class NHibernateStoreAdministration :
    StoreAdministration,
    INHibernateStoreAdministration
  {
    protected NHibernateStoreAdministration(INHibernateConfigurationFactory nHibernateConfigurationFactory)
    {
      this.NHibernateConfigurationFactory = nHibernateConfigurationFactory;
    }

    protected INHibernateConfigurationFactory NHibernateConfigurationFactory { get; }

    /// <summary>
    /// By default the product is ignored and the call goes to the two-argument overload;
    /// SqliteStoreAdministration overrides this to use the product version.
    /// </summary>
    public virtual void RecreateDatabase(string database, string databaseKind, IProduct product)
    {
      RecreateDatabase(database, databaseKind);
    }

    public abstract void RecreateDatabase(string database, string databaseKind);
    public abstract void InitDatabase(string database);
    public abstract string GetDefaultConnectionString(string databaseFileName);

    protected void CreateSchemaAndDatabaseFile(string filename, NHibernate.Cfg.Configuration cfg)
    {
      var export = new SchemaExport(cfg);

      export.SetDelimiter(";");
      export.SetOutputFile(filename);

      // Writes the generated DDL, with ";" as delimiter, to the file and runs it against the
      // configured database without echoing it to the console.
      export.Create(false, true);
    }

    private Dictionary<string, string> GetConnectionProperties(NHibernate.Cfg.Configuration cfg)
    {
      var properties = new Dictionary<string, string>();

      // Dialect defaults are copied first, so the configuration's own properties, copied after
      // them, win on any shared key.
      var dialect = Dialect.GetDialect(cfg.Properties);

      foreach (var defaultProperty in dialect.DefaultProperties)
      {
        properties[defaultProperty.Key] = defaultProperty.Value;
      }

      foreach (var property in cfg.Properties)
      {
        properties[property.Key] = property.Value;
      }

      return properties;
    }

    protected void ReplaySqlStatementsFromFile(string filename, NHibernate.Cfg.Configuration cfg)
    {
      ReplaySqlStatementsFromFile(filename, cfg, 30);
    }

    private void ReplaySqlStatementsFromFile(string filename, NHibernate.Cfg.Configuration cfg, int timeoutInSeconds)
    {
      var statements = ReadSqlStatementsFromFile(filename);

      IConnectionProvider provider = null;
      IDbConnection connection = null;

      try
      {
        provider = ConnectionProviderFactory.NewConnectionProvider(GetConnectionProperties(cfg));
        connection = provider.GetConnection();
        var command = connection.CreateCommand();

        // Statements run in file order without a transaction, so a failing statement throws and
        // leaves the earlier ones applied.
        foreach (var statement in statements)
        {
          // Every caret becomes a semicolon before execution. The file is split only at a
          // semicolon followed by a newline, so carets let a statement carry semicolons that the
          // split would otherwise cut.
          var stmnt = statement.Replace("^", ";");
          command.CommandTimeout = timeoutInSeconds;
          command.CommandText = stmnt;
          command.CommandType = CommandType.Text;
          command.ExecuteNonQuery();
        }
      }
      finally
      {
        if (connection != null)
        {
          provider.CloseConnection((System.Data.Common.DbConnection)connection);
          provider.Dispose();
        }
      }
    }
  }
}
