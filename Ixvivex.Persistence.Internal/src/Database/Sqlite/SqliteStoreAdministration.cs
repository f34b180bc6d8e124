/*
 * Administers SQLite database files: file names get the base preparation plus network path
 * normalisation, and InitDatabase removes an existing file. RecreateDatabase builds the schema
 * from the NHibernate configuration, either through a throwaway script or through a script cached
 * per database kind and product version.
 */
using System;
using System.IO;
using NHibernate;
using NHibernate.Cfg;
using NHibernate.Connection;
using NHibernate.Dialect;
using NHibernate.Driver;
using NHibernate.Tool.hbm2ddl;
using Ixvivex.Core.Runtime;
using Ixvivex.Persistence.Internal.Resources;

namespace Ixvivex.Persistence.Internal.Database.Sqlite
{
  public class SqliteStoreAdministration : NHibernateStoreAdministration
  {
    private readonly IPlatformConfiguration m_PlatformConfiguration;

    public SqliteStoreAdministration(IPlatformConfiguration platformConfiguration, INHibernateConfigurationFactory nHibernateConfigurationFactory)
      : base(nHibernateConfigurationFactory)
    {
      m_PlatformConfiguration = platformConfiguration;
    }

    public override void InitDatabase(string database)
    {
      database = PrepareDatabaseFilename(database);

      Log.Debug("creating fresh database: " + database);
      // The second existence check raises IOException if the file is still present after deletion;
      // no new file is created here.
      if (File.Exists(database))
      {
        File.Delete(database);
      }
      if (File.Exists(database))
      {
        throw new IOException(Messages.InitDatabaseCouldNotRemove);
      }
    }

    public override string GetDefaultConnectionString(string databaseFileName)
    {
      return SqliteStore.GetConnectionString(PrepareDatabaseFilename(databaseFileName));
    }

    public override string PrepareDatabaseFilename(string filename)
    {
      return DatabaseFileNameNormalizer.ForNetworkPath(base.PrepareDatabaseFilename(filename));
    }

    public override void RecreateDatabase(string database, string databaseKind)
    {
      var auth = SqliteStore.CreateDefaultAuthentication(PrepareDatabaseFilename(database), databaseKind);
      auth.DatabaseKind = databaseKind;

      var cfg = NHibernateConfigurationFactory.CreateConfiguration(auth);

      // The script file only serves SchemaExport: the schema runs against the database, and the
      // temporary file is removed afterwards.
      var filename = Path.GetTempFileName();

      Log.Debug("creating hbm2ddl file: " + filename);
      CreateSchemaAndDatabaseFile(filename, cfg);
      
      File.Delete(filename);
    }

    public override void RecreateDatabase(string database, string databaseKind, IProduct product)
    {
      if (product == null)
        throw new ArgumentNullException("product");

      // For kind "main" and version 2.5.1, the script is main_db_schema-2.5.1.sql in the
      // preferences folder.
      var filename = Path.Combine(m_PlatformConfiguration.Preferences.Path, string.Format("{0}_db_schema-{1}.{2}.{3}.sql", databaseKind,
                                                                                product.Version.Major,
                                                                                product.Version.Minor,
                                                                                product.Version.ThirdPart));

      var auth = SqliteStore.CreateDefaultAuthentication(PrepareDatabaseFilename(database), databaseKind);
      var cfg = NHibernateConfigurationFactory.CreateConfiguration(auth);

      // An existing script for this version is replayed instead of generating the schema again.
      // Otherwise SchemaExport runs and leaves the script in place for the next call.
      if (File.Exists(filename))
      {
        ReplaySqlStatementsFromFile(filename, cfg);
      }
      else
      {
        CreateSchemaAndDatabaseFile(filename, cfg);
      }
    }
  }
}
