/*
 * NHibernate store over a single SQLite file whose path lives only in the "Data Source" part of a
 * connection string. That string comes from the Authentication if one is set, otherwise from the
 * configuration, otherwise from the default database name. EnsureAuthenticationIsSet creates the
 * Authentication on first use and builds the schema in a new file if none exists. Each configured
 * session gets foreign key enforcement switched on, and DoWithoutDatabaseValidation switches it
 * off for the length of a call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using NHibernate;
using NHibernate.Cfg;
using NHibernate.Connection;
using NHibernate.Driver;
using NHibernate.Tool.hbm2ddl;
using Ixvivex.Core.Runtime;
using Ixvivex.DomainModel;
using Ixvivex.Persistence.Internal.Resources;
using Ixvivex.UI.WinForms.Utilities;
using Messages = Ixvivex.Persistence.Internal.Resources.Messages;

namespace Ixvivex.Persistence.Internal.Database.Sqlite
{
  public class SqliteStore : NHibernateStore
  {
    /// <summary>
    /// The greedy capture takes everything after the first "Data Source=" (any case, no spaces
    /// around the equals sign). TryGetDatabaseFileFromConnectionString then cuts it at the closing
    /// quote or the next semicolon.
    /// </summary>
    public const string RegExDatabaseFile = "Data Source=(.*)";

    public const string BackupFileExtension = ".backup";

    /// <summary>
    /// Nesting depth of DoWithoutDatabaseValidation calls; foreign keys are switched back on only
    /// when it returns to zero.
    /// </summary>
    private int m_DoWithoutDatabaseValidationCount;

    public SqliteStore(
      IProduct product,
      IDomainActivatorBuilder domainActivatorBuilder,
      ILogProvider logProvider,
      INHibernateConfigurationFactory nHibernateConfigurationFactory,
      ISessionInterceptorBuilder sessionInterceptorBuilder)
      : base(
        product,
        domainActivatorBuilder,
        logProvider,
        nHibernateConfigurationFactory,
        sessionInterceptorBuilder)
    {
    }

    public static string GetConnectionString(string databaseFileName)
    {
      return GetConnectionString(databaseFileName, false);
    }

    public static string GetConnectionString(string databaseFileName, bool binaryGuids)
    {
      // For a prepared path P and binaryGuids false, this yields Data
      // Source="P";Version=3;BinaryGuid=False; with the bool written by its ToString.
      return string.Format(
        CultureInfo.InvariantCulture,
        "Data Source=\"{0}\";Version=3;BinaryGuid={1};",
        PreparedDatabaseFileName(databaseFileName),
        binaryGuids);
    }

    private static string PreparedDatabaseFileName(string databaseFileName)
    {
      return DatabaseFileNameNormalizer.ForNetworkPath(new StoreAdministration().PrepareDatabaseFilename(databaseFileName));
    }

    /// <summary>
    /// Hides the base method rather than overriding it. Driver, dialect and connection string are
    /// set after the defaults, so they replace any default values for those keys.
    /// </summary>
    protected static new Authentication CreateAuthentication(string connectionString, string databaseKind)
    {
      var properties = new Dictionary<string, string>();
      NHibernateStore.SetDefaultNHibernateProperties(properties);
      properties["connection.driver_class"] = "NHibernate.Driver.SQLite20Driver";
      properties["dialect"] = "NHibernate.Dialect.SQLiteDialect";
      properties["connection.connection_string"] = connectionString;

      return new Authentication(connectionString, properties) {DatabaseKind = databaseKind};
    }

    public static Authentication CreateAuthenticationFromFilename(string databaseFilename, string databaseKind)
    {
      return CreateAuthentication(GetConnectionString(databaseFilename), databaseKind);
    }

    public static Authentication CreateDefaultAuthentication(string localDatabaseFilename, string databaseKind)
    {
      var sa = new StoreAdministration();

      localDatabaseFilename = sa.PrepareDatabaseFilename(localDatabaseFilename);
      sa.EnsureDirectoryExists(localDatabaseFilename);

      return CreateAuthentication(GetConnectionString(localDatabaseFilename), databaseKind);
    }

    public static Authentication CreateDefaultAuthentication(string databaseKind)
    {
      return CreateDefaultAuthentication(PersistenceConfigurableSettings.GetDefaultDatabaseBaseFilename, databaseKind);
    }

    protected override string GetName()
    {
      return Configuration.Name;
    }

    public override bool IsValid
    {
      get
      {
        string path;

        // True only if a path can be parsed and the file already exists; this check does not
        // create the database file.
        return TryGetDatabaseFileFromConnectionString(GetEffectiveConnectionString(), out path) && File.Exists(path);
      }
    }

    public override string FileName
    {
      get { return GetDatabaseFileFromConnectionString(GetEffectiveConnectionString()); }
    }

    /// <summary>
    /// Precedence: an existing Authentication, then a non-empty configured connection string, then
    /// a string built for the default database file name.
    /// </summary>
    private string GetEffectiveConnectionString()
    {
      if (Authentication != null)
      {
        return Authentication.ConnectionString;
      }

      return string.IsNullOrEmpty(Configuration.ConnectionString)
               ? GetConnectionString(PersistenceConfigurableSettings.GetDefaultDatabaseBaseFilename)
               : Configuration.ConnectionString;
    }

    protected override void EnsureAuthenticationIsSet()
    {
      // Acts only while no Authentication is set. A missing file is created with a fresh schema
      // before use, and a connection string without a parsable Data Source ends in an exception.
      if (Authentication == null)
      {
        Authentication = string.IsNullOrEmpty(Configuration.ConnectionString)
                           ? CreateDefaultAuthentication(Configuration.DatabaseKind)
                           : CreateAuthentication(Configuration.ConnectionString, Configuration.DatabaseKind);

        string databaseFilename;

        if (TryGetDatabaseFileFromConnectionString(Authentication.ConnectionString, out databaseFilename))
        {
          if (!File.Exists(databaseFilename))
          {
            CreateNewLocalDatabase(databaseFilename, Configuration.DatabaseKind, new SqliteStoreAdministration(Product.PlatformConfiguration, NHibernateConfigurationFactory));
          }
        }
        else
        {
          throw new InvalidOperationException(Messages.EnsureAuthenticationIsSetCouldNotExtractFileName);
        }
      }

      if (Authentication == null)
      {
        throw new InvalidOperationException(Messages.EnsureAuthenticationIsSetNoAuthentication);
      }
    }

    public override string Id
    {
      get { return "ixvivex.persistence.database.sqliteStore"; }
    }

    public override string CreateBackup(string filenameSuffix)
    {
      // Throws InvalidOperationException when no file path can be parsed from the effective
      // connection string.
      return StoreBackupManager.BackupStore(GetDatabaseFileFromConnectionString(GetEffectiveConnectionString()), filenameSuffix, BackupFileExtension);
    }

    public override string CreateBackupInSubFolder(string filenameSuffix, string backupSubFolderName)
    {
      return StoreBackupManager.BackupStoreInSubFolder(
        GetDatabaseFileFromConnectionString(GetEffectiveConnectionString()), filenameSuffix, BackupFileExtension, backupSubFolderName);
    }

    public override void VacuumDatabase()
    {
      // The cleaner gets the non-transactional executor because SQLite cannot run VACUUM inside a
      // transaction.
      var storeCleaner = new SqliteStoreCleaner(this, Log, ExecuteSqlStatementWithoutTransaction);
      storeCleaner.CleanDatabase();
    }

    protected override void ConfigureDatabase(ISession session)
    {
      ExecuteSqlStatementWithoutTransaction("PRAGMA foreign_keys = ON;", session);
    }

    public override bool IsConfigurationValid(NHibernateStoreConfiguration configuration)
    {
      string file;

      // The configuration is valid only when its file exists and is writable. An unparsable
      // connection string gives false, and so does a path that FileInfo rejects, which is also
      // logged.
      if (TryGetDatabaseFileFromConnectionString(configuration.ConnectionString, out file))
      {
        FileInfo fileInfo = null;

        try
        {
          fileInfo = new FileInfo(file);
        }
        catch (Exception e)
        {
          Log.ErrorFormat(string.Format("Cannot open {0}.", file), e);
        }

        return fileInfo != null && fileInfo.Exists && !fileInfo.IsReadOnly;
      }

      return false;
    }

    public static bool TryGetDatabaseFileFromConnectionString(string connectionString, out string filename)
    {
      filename = string.Empty;

      var match = Regex.Match(connectionString, RegExDatabaseFile, RegexOptions.IgnoreCase);

      if (match.Success && match.Groups.Count == 2)
      {
        var matchingText = match.Groups[1].ToString();

        int start;
        int end;

        // Examples: Data Source="C:\db\a.db";Version=3 takes the quoted branch and yields
        // C:\db\a.db, while a missing closing quote gives false. Data Source=a.db;Version=3 takes
        // the plain branch and yields a.db, and with no semicolon the whole rest becomes the file
        // name.
        if (matchingText[0] == '\"')
        {
          start = 1;
          end = matchingText.IndexOf('\"', start);

          if (end == -1)
          {
            return false;
          }
        }
        else
        {
          start = 0;
          end = matchingText.IndexOf(';');

          if (end == -1)
          {
            end = matchingText.Length;
          }
        }

        filename = matchingText.Substring(
          start,
          end - start);

        return true;
      }

      return false;
    }

    public static string GetDatabaseFileFromConnectionString(string connectionString)
    {
      string filename;
      if (TryGetDatabaseFileFromConnectionString(connectionString, out filename))
      {
        return filename;
      }

      throw new InvalidOperationException(Messages.GetDatabaseFileFrimConnectionStringFailed);
    }

    [Obsolete("Will be removed in the feature. Its a quick dirty fix for performance issues.")]
    public T DoWithoutDatabaseValidation<T>(Func<T> func)
    {
      T result;

      // Without a persister the function runs as is, and foreign key enforcement is left
      // untouched.
      if (HasPersister)
      {
        try
        {
          m_DoWithoutDatabaseValidationCount++;

          // Enforcement is switched off on every entry, nested ones too, but only the outermost
          // exit in the finally block switches it back on, so a throwing function still gets it
          // restored.
          UpdateForeignKeyValidationEnablement(false);

          result = func.Invoke();
        }
        finally
        {
          m_DoWithoutDatabaseValidationCount--;

          if (m_DoWithoutDatabaseValidationCount == 0)
          {
            UpdateForeignKeyValidationEnablement(true);
          }
        }
      }
      else
      {
        result = func.Invoke();
      }

      return result;
    }

    private void UpdateForeignKeyValidationEnablement(bool foreignKeysEnabled)
    {
      var statement = string.Format("PRAGMA foreign_keys = {0};", foreignKeysEnabled ? "1" : "0");

      // Runs on the InternalSession connection, so only that connection's enforcement changes.
      using (var command = InternalSession.Connection.CreateCommand())
      {
        command.CommandType = CommandType.Text;
        command.CommandText = statement;

        command.ExecuteNonQuery();

        command.Dispose();
      }
    }
  }
}
