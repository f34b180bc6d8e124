/*
 * Provides an NHibernate store backed by embedded Firebird database files, plus an administration
 * class that creates or rebuilds those files. The store resolves its Authentication lazily in
 * EnsureAuthenticationIsSet. It uses the configured connection string when it looks like key=value
 * pairs, or a default local file when none is configured, and creates the file when an embedded
 * database is missing. Every connection string built here goes through GetConnectionString, so it
 * is always of the Embedded server type. SQL scripts run either one statement per connection and
 * transaction, or as one batch on a caller's connection.
 */
namespace Ixvivex.Persistence.Internal.Database.Firebird
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Data;
    using System.Diagnostics;
    using System.IO;
    using System.Runtime.InteropServices;

    using FirebirdSql.Data.FirebirdClient;
    using FirebirdSql.Data.Isql;

    using Resources;

    public class FirebirdStore : NHibernateStore
    {
        // --- TYPES ------------------------------------------------------------------------------

        #region Static Fields

        public const string RegExFirebirdFile = @"^[a-z]:(?:\\[^\\]+)*\\[^\\]+\.[fg]db$";
        /// <summary>
        /// Match does not anchor this pattern, so it succeeds when the text contains at least two
        /// key=value pieces joined by ';'. For example, "Database=a.fdb;Dialect=3" matches, but
        /// "Database=a.fdb" alone does not.
        /// </summary>
        public const string RegExFirebirdConnectionString = @"(.*=.*)(;.*=.*)+";

        #endregion

        #region Static Methods

        // dllimport kernel32
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool SetDllDirectory(string path);

        #endregion

        // --- FIELDS -----------------------------------------------------------------------------

        #region Static Fields

        private static Ixvivex.Core.Runtime.ILog m_sLog;

        /// <summary>
        /// Derives bitness from the pointer size: 8 bytes gives true and 4 gives false. Any other
        /// size throws NotSupportedException.
        /// </summary>
        private static bool Is64BitProcess
        {
            get
            {
                if (IntPtr.Size == 8)
                {
                    return true;
                }
                if (IntPtr.Size == 4)
                {
                    return false;
                }
                throw new NotSupportedException("Failed to determine if process is 64 or 32 bit.");
            }
        }

        /// <summary>
        /// Despite its name, this getter changes process state: it sets the native DLL search
        /// directory and the FIREBIRD environment variable. It throws if the base directory is
        /// null, if fbembed.dll is missing, or if SetDllDirectory fails.
        /// </summary>
        public static string FbEmbedDllPath
        {
            get
            {
                // set the appropriate fbembed.dll to the FrameworkDirectory
                string fxRoot = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
                if (fxRoot == null)
                {
                    throw new InvalidOperationException("Path is unassigned.");
                }
                // For example, a 64-bit process looks for fbembed.dll in the "x64" folder under
                // the application base, and a 32-bit one looks in "x86".
                string fbFxBase = Path.Combine(fxRoot, Is64BitProcess ? "x64" : "x86");
                string fbEmbedDll = Path.Combine(fbFxBase, "fbembed.dll");
                if (!File.Exists(fbEmbedDll))
                {
                    throw new InvalidOperationException(string.Format("Failed to load library ({0} does not exist).", fbEmbedDll));
                }
                // SetDllDirectory adds this folder to the Win32 DLL search path, so a later load
                // of fbembed by bare name resolves here. The Win32 error is read right after the
                // call so that no other call overwrites it.
                if (!SetDllDirectory(fbFxBase))
                {
                    int lastError = Marshal.GetLastWin32Error();
                    throw new InvalidOperationException(string.Format("Failed to set dll directory to {0} (win32 error code {1}).", fbFxBase, lastError));
                }
                Environment.SetEnvironmentVariable("FIREBIRD", fbFxBase);
                // Returns only the file name without its extension ("fbembed"), not a full path.
                return Path.GetFileNameWithoutExtension(fbEmbedDll);
            }
        }

        /// <summary>
        /// Resolves the logger from the service registry on first use and caches it in m_sLog for
        /// later calls.
        /// </summary>
        private static Ixvivex.Core.Runtime.ILog sLog
        {
            get
            {
                if (m_sLog == null)
                {
                    m_sLog = Ixvivex.Core.Runtime.ServiceRegistry.Instance
                                    .GetService<Ixvivex.Core.Runtime.ILogProvider>()
                                    .GetLogger(typeof(FirebirdStore));
                }
                return m_sLog;
            }
        }

        #endregion

        #region Constructors and Destructors

        public FirebirdStore(Ixvivex.Core.Runtime.IProduct product,
                             Ixvivex.DomainModel.IDomainActivatorBuilder domainActivatorBuilder,
                             Ixvivex.Core.Runtime.ILogProvider logProvider,
                             INHibernateConfigurationFactory nHibernateConfigurationFactory,
                             ISessionInterceptorBuilder sessionInterceptorBuilder)
            : base(product, domainActivatorBuilder, logProvider, nHibernateConfigurationFactory, sessionInterceptorBuilder)
        {
        }

        public FirebirdStore(Ixvivex.Core.Runtime.IProduct product,
                             Authentication authentication,
                             Ixvivex.DomainModel.IDomainActivatorBuilder domainActivatorBuilder,
                             Ixvivex.Core.Runtime.ILogProvider logProvider,
                             INHibernateConfigurationFactory nHibernateConfigurationFactory,
                             ISessionInterceptorBuilder sessionInterceptorBuilder)
            : base(product, authentication, domainActivatorBuilder, logProvider, nHibernateConfigurationFactory, sessionInterceptorBuilder)
        {
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Equals PersistenceInternalConstants.FirebirdStoreExtensionId.
        /// </summary>
        public override string Id { get { return "ixvivex.persistence.database.firebirdStore"; } }

        #endregion

        // --- METHODS ----------------------------------------------------------------------------

        #region Public Methods and Operators

        /// <summary>
        /// Gets the connection string.
        /// </summary>
        /// <param name="database">The database.</param>
        /// <returns>
        /// The connection string.
        /// </returns>
        public static string GetConnectionString(string database)
        {
            // The host defaults to "localhost". That value only goes into DataSource, because the
            // server type set below is Embedded.
            return GetConnectionString(database, "localhost");
        }

        /// <summary>
        /// Gets the connection string.
        /// </summary>
        /// <param name="database">The database.</param>
        /// <param name="host">Name or IP address of the Firebird host.</param>
        /// <returns>
        /// The connection string.
        /// </returns>
        public static string GetConnectionString(string database, string host)
        {
            // Dialect 3, the UNICODE_FSS charset and port 3050 are fixed here. Only the database
            // file and the host vary between callers.
            FbConnectionStringBuilder cs = new FbConnectionStringBuilder();
            cs.Charset = "UNICODE_FSS";
            cs.ConnectionLifeTime = 15;
            cs.ConnectionTimeout = 0;
            cs.DataSource = host; // "localhost"
            cs.Dialect = 3;
            cs.MaxPoolSize = 50;
            cs.MinPoolSize = 0;
            cs.PacketSize = 16384;
            cs.UserID = "SYSDBA";
            cs.Password = "masterkey";
            cs.Pooling = false;
            cs.Port = 3050;
            // Because of this Embedded setting, IsLocalDatabase returns true for every connection
            // string this method produces.
            cs.ServerType = FbServerType.Embedded;
            cs.Database = database;
            return cs.ConnectionString;
        }

        /// <summary>
        /// Creates the authentication.
        /// </summary>
        /// <param name="connectionString">The connection string.</param>
        /// <returns>The authentication.</returns>
        private static Authentication CreateAuthentication(string connectionString)
        {
            IDictionary<string, string> properties = new Dictionary<string, string>();
            // The defaults are applied first so that the three Firebird-specific entries below
            // overwrite any matching default keys.
            SetDefaultNHibernateProperties(properties);
            properties["connection.driver_class"] = "NHibernate.Driver.FirebirdClientDriver";
            properties["dialect"] = "NHibernate.Dialect.FirebirdDialect";
            properties["connection.connection_string"] = connectionString;
            return new Authentication(connectionString, properties);
        }

        /// <summary>
        /// Creates the authentication.
        /// </summary>
        /// <param name="datasource">The datasource.</param>
        /// <param name="database">The database.</param>
        /// <returns>The authentication.</returns>
        /// <remarks>
        /// This overload creates the authentication with
        /// assigning default values to unset parameter.
        /// </remarks>
        private static Authentication CreateAuthentication(string datasource, string database)
        {
            // The parameter order is reversed when passed on: GetConnectionString takes the
            // database first and the host second.
            return CreateAuthentication(GetConnectionString(database, datasource));
        }

        /// <summary>
        /// Creates the default authentication.
        /// </summary>
        /// <param name="localDatabaseFilename">The local database filename.</param>
        /// <returns>
        /// The default authentication.
        /// </returns>
        public static Authentication CreateDefaultAuthentication(string localDatabaseFilename)
        {
            StoreAdministration persistenceHelper = new StoreAdministration();
            // The filename is normalised by StoreAdministration and its directory is created. The
            // database file itself is not created here.
            string databaseFilename = persistenceHelper.PrepareDatabaseFilename(localDatabaseFilename);
            persistenceHelper.EnsureDirectoryExists(databaseFilename);
            return CreateAuthentication("localhost", databaseFilename);
        }

        /// <summary>
        /// Creates the default authentication.
        /// </summary>
        /// <returns>The default authentication.</returns>
        /// <remarks>
        /// This overload uses the default database base filename as returned by
        /// PersistenceConfigurableSettings.GetDefaultDatabaseBaseFilename.
        /// </remarks>
        private static Authentication CreateDefaultAuthentication()
        {
            // Falls back to the configured default base filename. EnsureAuthenticationIsSet uses
            // this when no connection string is configured.
            return CreateDefaultAuthentication(PersistenceConfigurableSettings.GetDefaultDatabaseBaseFilename);
        }

        public static void ExecuteSqlScript(string cs, StreamReader reader)
        {
            // The reader must be non-null and not already at its end, so an empty script file
            // fails this assertion.
            Trace.Assert((reader != null) && !reader.EndOfStream);
            FbScript script = new FbScript(reader.ReadToEnd());
            script.Parse();
            // FbScript splits the text into separate statements. Each one then runs through
            // ExecuteDdlCmd with its own connection and transaction.
            foreach (FbStatement cmd in script.Results)
            {
                ExecuteDdlCmd(cs, cmd.Text);
            }
        }

        /// <summary>
        /// Executes the DDL command.
        /// </summary>
        /// <param name="cs">The cs.</param>
        /// <param name="sqlCmd">The SQL command.</param>
        private static void ExecuteDdlCmd(string cs, string sqlCmd)
        {
            // A new connection is opened for every statement, so one statement's failure cannot
            // affect the transaction of another.
            using (FbConnection cnn = new FbConnection(cs))
            {
                cnn.Open();
                // The serializable transaction covers just this one statement and is committed
                // right after it runs.
                FbTransaction dbt = cnn.BeginTransaction(IsolationLevel.Serializable);
                try
                {
                    FbCommand dbc = new FbCommand(sqlCmd, cnn, dbt);
                    dbc.ExecuteNonQuery();
                    dbt.Commit();
                }
                catch (Exception ex)
                {
                    // On failure, the message, the SQL text and the exception are logged and the
                    // transaction is rolled back. The exception does not reach the caller, so
                    // later statements in the script still run.
                    sLog.Error("Failed to execute command...");
                    sLog.Error(sqlCmd);
                    sLog.Error(ex);
                    dbt.Rollback();
                }
                cnn.Close();
                cnn.Dispose();
            }
        }

        public static void ExecuteSqlScript(FbConnection con, Stream stream)
        {
            // Reading Length requires a seekable stream. A null or zero-length stream is rejected
            // before any parsing.
            if (stream == null || stream.Length == 0)
            {
                throw new ArgumentNullException("stream");
            }
            FbScript script = new FbScript(new StreamReader(stream).ReadToEnd());
            script.Parse();

            // Unlike the per-statement overload, all parsed statements run as one batch on the
            // caller's existing connection.
            FbBatchExecution fbBatch = new FbBatchExecution(con);
            fbBatch.AppendSqlStatements(script);
            fbBatch.Execute(true);
        }

        /// <summary>
        /// Try to get a database's file from its connection string.
        /// </summary>
        /// <param name="connectionString">
        /// The connection string from which to get the database's file.
        /// </param>
        /// <param name="filename">
        /// Filled with the database's file if the function returned true, an empty string otherwise.
        /// </param>
        /// <returns>
        /// True if the database's file could be found, false otherwise.
        /// </returns>
        internal static bool TryGetDatabaseFileFromConnectionString(string connectionString, out string filename)
        {
            // The connection is only constructed to read its Database value from the string. It is
            // never opened here.
            using (FbConnection fbCon = new FbConnection(connectionString))
            {
                filename = fbCon.Database;
            }

            // A connection string without a database part yields false, with filename null or
            // empty.
            return !string.IsNullOrEmpty(filename);
        }

        private static bool Match(string text, string regex)
        {
            // Matching ignores case and searches anywhere in the text unless the pattern itself
            // carries anchors.
            return System.Text.RegularExpressions.Regex.Match(text, regex,
                                                              System.Text.RegularExpressions.RegexOptions.IgnoreCase |
                                                              System.Text.RegularExpressions.RegexOptions.ExplicitCapture)
                                                        .Success;
        }

        protected override string GetName()
        {
            return Configuration.Name;
        }

        public override string FileName
        {
            get
            {
                // Prefers the resolved Authentication's connection string and falls back to the
                // configured one. It returns only the database part.
                return new FbConnectionStringBuilder(Authentication != null ? Authentication.ConnectionString : Configuration.ConnectionString).Database;
            }
        }

        private static bool IsLocalDatabase(string configuration)
        {
            // A null or empty string throws rather than being treated as non-local.
            if (string.IsNullOrEmpty(configuration))
            {
                throw new Ixvivex.Core.Runtime.StringArgumentException("configuration");
            }

            return new FbConnectionStringBuilder(configuration).ServerType == FbServerType.Embedded;
        }

        /// <summary>
        /// Generates the database file if the database file does not exist.
        /// </summary>
        /// <param name="configuration">
        /// The configuration containing the name of the database to generate or upgrade.
        /// </param>
        private void CreateLocalDatabaseIfNotExisting(string configuration, string databaseKind)
        {
            string databasePath = new FbConnectionStringBuilder(configuration).Database;

            // An existing file is left untouched. Only a missing file leads to creating a new
            // local database.
            if (File.Exists(databasePath) == false)
            {
                CreateNewLocalDatabase(databasePath, databaseKind, new FirebirdStoreAdministration(NHibernateConfigurationFactory));
            }
        }

        protected override void EnsureAuthenticationIsSet()
        {
            // Resolution runs only while Authentication is unset, so the local-file creation below
            // happens at most once per resolved Authentication.
            if (Authentication == null)
            {
                // No connection string means the default local file is used. Any text that fails
                // the key=value pattern is rejected.
                if (string.IsNullOrEmpty(Configuration.ConnectionString))
                {
                    Authentication = CreateDefaultAuthentication();
                }
                else if (Match(Configuration.ConnectionString, RegExFirebirdConnectionString))
                {
                    Authentication = CreateAuthentication(Configuration.ConnectionString);
                }
                else
                {
                    throw new InvalidOperationException(Messages.EnsureAuthenticationIsSetNoValidConnectionString);
                }

                // Only embedded databases are checked for a missing file, because the file path is
                // local to this process.
                if (IsLocalDatabase(Authentication.ConnectionString))
                {
                    CreateLocalDatabaseIfNotExisting(Authentication.ConnectionString, Authentication.DatabaseKind);
                }
            }

            // Guards the case where resolution above left Authentication null.
            if (Authentication == null)
            {
                throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.InvariantCulture,
                                                                  Messages.EnsureAuthenticationIsSetNoAuthentication,
                                                                  Name));
            }
        }

        #endregion
    }

    // for Firebird DB
    internal sealed class FirebirdStoreAdministration : NHibernateStoreAdministration
    {
        #region Constructors and Destructors

        public FirebirdStoreAdministration(INHibernateConfigurationFactory nHibernateConfigurationFactory)
            : base(nHibernateConfigurationFactory)
        {
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Destroys any existing file at the prepared path and then builds a fresh database there.
        /// Existing data is lost.
        /// </summary>
        public override void InitDatabase(string database)
        {
            var file = PrepareDatabaseFilename(database);

            Log.Debug("creating fresh database: " + file);

            if (File.Exists(file))
            {
                File.Delete(file);
            }

            // After File.Delete, a file that still exists is reported as an IOException before any
            // creation is attempted.
            if (File.Exists(file))
            {
                // Still here?! Maybe it's locked!
                throw new IOException("Could not remove existing database file");
            }

            var cs = FirebirdStore.GetConnectionString(file, "localhost");
            Log.Debug("connection string: " + cs);
            // FbConnection.CreateDatabase uses the same Embedded connection string as the store,
            // with host "localhost".
            FbConnection.CreateDatabase(cs);

            // The file's existence is checked again to confirm that creation actually produced it
            // before the setup script runs.
            if (!File.Exists(file))
            {
                throw new IOException(Messages.InitDatabaseCouldNotCreate);
            }

            ExecuteSqlScripts(cs);
        }

        // recreate database
        public override void RecreateDatabase(string database, string databaseKind)
        {
            try
            {
                Authentication authentication =
                    FirebirdStore.CreateDefaultAuthentication(PrepareDatabaseFilename(database));
                // DatabaseKind must be set before CreateConfiguration runs, because the NHibernate
                // configuration is built from this Authentication.
                authentication.DatabaseKind = databaseKind;
                NHibernate.Tool.hbm2ddl.SchemaExport e =
                    new NHibernate.Tool.hbm2ddl.SchemaExport(NHibernateConfigurationFactory.CreateConfiguration(authentication));

                // The generated DDL goes to a file in the temp folder named after the kind; for
                // example, kind "main" gives "main-hbm2ddl.sql".
                var outputFile = Path.Combine(Path.GetTempPath(),
                                              string.Format("{0}-hbm2ddl.sql", databaseKind));
                Log.Debug("creating hbm2ddl file: " + outputFile);
                e.SetOutputFile(outputFile);
                // In NHibernate's SchemaExport.Create(script, export), false means the DDL is not
                // echoed to the console, and true means it is executed against the database.
                e.Create(false, true);
                ExecuteSqlScripts(authentication.ConnectionString);

                // Pooled Firebird connections are cleared after the schema is rebuilt.
                FbConnection.ClearAllPools();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                // The exception is logged here and then rethrown unchanged to the caller.
                throw;
            }
        }

        public override string GetDefaultConnectionString(string databaseFileName)
        {
            return FirebirdStore.GetConnectionString(PrepareDatabaseFilename(databaseFileName), "localhost");
        }

        #endregion

        #region Methods

        private void ExecuteSqlScripts(string connectionString)
        {
            // Collects at most one script: the configured setup script. When none is configured,
            // the collection stays empty and nothing runs.
            StringCollection scripts = new StringCollection();
            string setupScriptQualifiedFilename = PersistenceConfigurableSettings.GetDatabaseSetupScript;
            if (!string.IsNullOrEmpty(setupScriptQualifiedFilename))
            {
                scripts.Add(setupScriptQualifiedFilename);
            }
            ExecuteSqlScripts(scripts, connectionString);
        }

        private void ExecuteSqlScripts(StringCollection scripts, string connectionString)
        {
            foreach (string script in scripts)
            {
                // A relative script path is resolved against PlatformConfiguration.StartupPath. A
                // rooted path is used as given.
                string sqlScriptQualifiedFilename = Path.IsPathRooted(script)
                                                        ? script
                                                        : Path.Combine(PlatformConfiguration.StartupPath, script);
                if (File.Exists(sqlScriptQualifiedFilename))
                {
                    using (StreamReader reader = new StreamReader(sqlScriptQualifiedFilename))
                    {
                        FirebirdStore.ExecuteSqlScript(connectionString, reader);
                    }
                }
                else
                {
                    // A missing script is only logged as a warning, and the loop goes on with the
                    // next entry.
                    Log.WarnFormat(
                        "Could not execute configured Firebird SQL Script '{0}' - it could not be found at this location: {1}",
                        script, sqlScriptQualifiedFilename);
                }
            }
        }

        #endregion
    }
}
