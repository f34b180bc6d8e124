using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Diagnostics;
using System.Drawing.Design;
using System.IO;
using System.Linq;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Globalization;
using Ixvivex.Core.Utilities;
using Ixvivex.Core.Utilities.Converter;
using Ixvivex.DomainModel;
using Ixvivex.DomainModel.MessageBus;
using Ixvivex.Persistence.Internal.Diagnostics;
using Ixvivex.Persistence.Internal.Resources;
using Iesi.Collections;
using NHibernate;
using NHibernate.Cfg;
using NHibernate.Event;
using NHibernate.Linq;
using NHibernate.Metadata;
using Property = Ixvivex.Persistence.Internal.Properties.Resources;

namespace Ixvivex.Persistence.Internal.Database
{
    /// <summary>
    /// The store owns one NHibernate session and allows at most one conversation at a time, either
    /// read-only or editing, and a read-only one can be upgraded. With a persister, writing is left
    /// to it and no database transaction is held. Without one, each conversation runs in an
    /// NHibernate transaction on the session.
    /// </summary>
    [TypeDescriptionProvider(typeof(ExtendingTypeDescriptionProvider))]
    public abstract class NHibernateStore : INHibernateStore, IDisposable, IDomainModelStore, IRuntimePart, IIdentifiable<string>,
        IMessageBusAware, IPersistencePerformanceStatistics, ISyncable, INHibernateConversationSupport, IConversationSupport,
        IPersisterAware, INHibernateTransactionAware
    {
        private const string DeletedEntitiesFilterName = "filterDeletedEntities";

        /// <summary>
        /// The lock guards the single session and the conversation state. It is internal so classes
        /// of this assembly can take the same lock.
        /// </summary>
        internal readonly object Lock = new object();
        private const int MaxConversationStatisticsEntries = 100;
        private readonly IDomainActivatorBuilder m_DomainActivatorBuilder;
        private readonly ILogProvider m_LogProvider;
        private readonly NHibernateDeleteManager m_NHibernateDeleteManager;
        private readonly LinkedList<IConversationStatistics> m_ConversationStatistics = new LinkedList<IConversationStatistics>();
        private readonly ISessionInterceptorBuilder m_SessionInterceptorBuilder;
        private readonly Dictionary<Type, IDomainRepository> m_DomainRepositoryByInterface = new Dictionary<Type, IDomainRepository>();
        /// <summary>
        /// The setting is read once at construction; changing it later does not affect this store.
        /// </summary>
        private readonly bool m_ReadOnlyMode = PersistenceConfigurableSettings.ReadOnlyMode;
        private IDomainActivator m_Activator;
        /// <summary>
        /// This holds either an editing or a read-only conversation, and m_ConversationIsActive
        /// tells whether it is in use.
        /// </summary>
        private IReadOnlyConversation m_ActiveConversation;
        private Authentication m_Authentication;
        private IDictionary<string, IClassMetadata> m_ClassMetadata;
        private bool m_ConversationIsActive;
        private bool m_DatabaseSchemaVersionHasBeenChecked;
        private string m_Description = string.Empty;
        private IExtendingPropertyService m_ExtendingPropertyService;
        private ISession m_InternalSession;
        private bool m_IsAlreadyDisposed;
        private IPersister m_LazyPersister;
        private ILog m_Log;
        private IMessageBus m_MessageBus;
        private string m_Name = string.Empty;
        private bool m_NeedToResumeMessageBus;
        private NHibernate.Cfg.Configuration m_NHibernateConfiguration;
        private IObjectBuilderService m_ObjectBuilderService;
        /// <summary>
        /// Set by BeginConversation and cleared in EndConversation.
        /// </summary>
        private IOperation m_Operation;
        private readonly List<string> m_OrphanedConversations = new List<string>();
        private bool m_PersisterEvaluated;
        private readonly IDictionary<string, IDomainRepository> m_RegisteredDomainRepositories = new Dictionary<string, IDomainRepository>();
        private ISessionFactory m_SessionFactory;
        private DomainModelStoreState m_State = DomainModelStoreState.Closed;
        /// <summary>
        /// Set only when no persister is used. Conversations with a persister leave it null.
        /// </summary>
        private NHibernate.ITransaction m_Transaction;
        private IDatabaseInfo m_OriginalDatabaseInfo;
        private IDatabaseInfo m_FrozenDatabaseInfo;

        // ReSharper disable NotNullMemberIsNotInitialized
        protected NHibernateStore(IProduct product, IDomainActivatorBuilder domainActivatorBuilder, ILogProvider logProvider,
            INHibernateConfigurationFactory nHibernateConfigurationFactory, ISessionInterceptorBuilder sessionInterceptorBuilder)
        {
            // Only product is checked. The schema version check and the in-memory database info
            // rely on it.
            if (product == null)
            {
                throw new ArgumentNullException("product");
            }

            // Until we are convinced that using conversations with different isolation levels cause no trouble 
            // we use the same level like for the ReadCommitted conversations. This may change in the future
            // as we have the belief that this should work without problems because in the most cases only
            // shared locks are set. So the effort to implement the NHibernate Isolation Snapshot doesn't seem 
            // to be worth the effort (at least for the moment).
            this.ReadOnlyConversationIsolationLevel = IsolationLevel.ReadCommitted;

            this.NHibernateConfigurationFactory = nHibernateConfigurationFactory;
            m_SessionInterceptorBuilder = sessionInterceptorBuilder;
            this.Product = product;
            m_DomainActivatorBuilder = domainActivatorBuilder;
            m_LogProvider = logProvider;
            m_NHibernateDeleteManager = new NHibernateDeleteManager(this);
        }
        // ReSharper restore NotNullMemberIsNotInitialized

        protected NHibernateStore(IProduct product, Authentication authentication, IDomainActivatorBuilder domainActivatorBuilder,
            ILogProvider logProvider, INHibernateConfigurationFactory nHibernateConfigurationFactory,
            ISessionInterceptorBuilder sessionInterceptorBuilder)
            : this(product, domainActivatorBuilder, logProvider, nHibernateConfigurationFactory, sessionInterceptorBuilder)
        {
            m_Authentication = authentication;
        }

        public abstract string Id { get; }

        public abstract string FileName { get; }

        protected INHibernateConfigurationFactory NHibernateConfigurationFactory { get; }

        protected abstract void EnsureAuthenticationIsSet();

        internal ILog Log
        {
            get { return m_Log ?? (m_Log = m_LogProvider.GetLogger(GetType())); }
        }

        [ReadOnly(true)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        private NHibernate.Cfg.Configuration NHibernateConfiguration
        {
            get
            {
                if (m_NHibernateConfiguration == null)
                {
                    // The configuration is built once from the Authentication current at that
                    // moment and kept for the store's life. Close drops the session factory but
                    // not this configuration.
                    m_NHibernateConfiguration = this.NHibernateConfigurationFactory.CreateConfiguration(this.Authentication);

                    // The same listener type handles both loaded and newly inserted entities.
                    m_NHibernateConfiguration.SetListener(ListenerType.PostLoad, new InitializationCompleteListener(m_LogProvider));
                    m_NHibernateConfiguration.SetListener(ListenerType.PostInsert, new InitializationCompleteListener(m_LogProvider));
                }
                return m_NHibernateConfiguration;
            }
        }

        internal ISessionFactory SessionFactory
        {
            get
            {
                if (m_SessionFactory == null)
                {
                    m_SessionFactory = NHibernateConfiguration.BuildSessionFactory();
                    if (m_SessionFactory == null) throw new InvalidOperationException(Messages.SessionFactoryIsNull);
                }
                return m_SessionFactory;
            }
        }

        [LocalizableDisplayName(typeof(Property), "DisplayNameAuthentication")]
        [Description("Gets or sets Authentication")]
        protected Authentication Authentication
        {
            get { return m_Authentication; }
            set
            {
                if (m_Authentication != value)
                {
                    // Changing the authentication is refused while the store is open. Assigning
                    // the same value is always accepted.
                    if (State == DomainModelStoreState.Open)
                    {
                        throw new InvalidOperationException(Messages.AuthenticationStoreIsOpen);
                    }
                    m_Authentication = value;
                }
            }
        }

        internal ISession InternalSession
        {
            get
            {
                // The session is opened on first use and kept. While the state is IsClosing the
                // getter returns null instead of reopening. After Close finishes the state is
                // Closed, and the next access opens a new session and session factory.
                if (m_InternalSession == null && m_State != DomainModelStoreState.IsClosing)
                {
                    m_InternalSession = OpenSession();
                }

                return m_InternalSession;
            }
        }

        private IsolationLevel ReadOnlyConversationIsolationLevel { get; }
        protected abstract string GetName();
        protected IProduct Product { get; }

        protected bool HasPersister
        {
            get { return Persister != null; }
        }
        public void SaveInstance(IConversation conversation, object o)
        {
            SaveInstance(conversation, o, PersistMethod.SaveOrUpdate);
        }

        public virtual void SaveInstance(IConversation conversation, object o, PersistMethod method)
        {
            try
            {
                // The lock serializes all use of the one shared ISession, which NHibernate does
                // not make thread-safe.
                lock (Lock)
                {
                    // conversation supplies only the description here and must not be null. Every
                    // conversation writes through the same InternalSession.
                    DebugInfo("SaveInstance on conversation " + conversation.Description);
                    switch (method)
                    {
                        case PersistMethod.SaveOrUpdate:
                            InternalSession.SaveOrUpdate(o);
                            break;
                        case PersistMethod.Save:
                            InternalSession.Save(o);
                            break;
                        case PersistMethod.Update:
                            InternalSession.Update(o);
                            break;
                        default:
                            throw new NotSupportedException(string.Format(Messages.SaveInstanceFailed, method));
                    }
                }
            }
            catch (Exception ex)
            {
                HandleExceptionOnConversationAccess(conversation, ex);
                throw;
            }
        }

        public IList<TInstance> Query<TInstance>(IReadOnlyConversation conversation, object queryObject)
        {
            IList<TInstance> queryResult;
            var queryStringAsObject = queryObject as string;
            // A non-empty string is treated as HQL. An empty string is neither HQL nor ICriteria
            // and ends in the ArgumentException below.
            if (!string.IsNullOrEmpty(queryStringAsObject))
            {
                // We got a HQL query
                queryResult = DoQueryHql<TInstance>(conversation, queryStringAsObject);
            }
            else
            {
                var criteria = queryObject as ICriteria;
                if (criteria != null)
                {
                    queryResult = DoQueryCriteria<TInstance>(conversation, criteria);
                }
                else
                {
                    throw new ArgumentException("NHibernate Repositories can only process HQL query strings or " +
                                                "ICriteria objects.");
                }
            }
            return queryResult;
        }

        public IList<object> Query(IReadOnlyConversation conversation, object queryObject)
        {
            return Query<object>(conversation, queryObject);
        }

        public void Commit(IConversation conversation)
        {
            EndConversation(conversation, true);
        }

        public void Rollback(IConversation conversation)
        {
            EndConversation(conversation, false);
        }

        public void RollbackOrphaned(IConversation conversation)
        {
            Rollback(conversation);
            // The description is kept for the error report written on Close.
            m_OrphanedConversations.Add(conversation.Description);
        }

        public bool IsReadOnlyConversationActive
        {
            // This is true for any active conversation, editing ones included, because
            // m_ActiveConversation holds both kinds. IsConversationActive narrows it to editing
            // ones.
            get { return (m_ConversationIsActive && m_ActiveConversation != null); }
        }

        public virtual ISession GetSession(IConversation conversation)
        {
            return InternalSession;
        }

        public IQuery CreateQuery(IReadOnlyConversation conversation, string query)
        {
            // The schema check sits outside the try, so a schema mismatch propagates without the
            // conversation error log.
            EnsureDatabaseSchemaIsUpToDate();
            try
            {
                var queryObject = InternalSession.CreateQuery(query);
                Trace.Assert(queryObject != null, "Got null from internal session instead of query.");
                return queryObject;
            }
            catch (Exception ex)
            {
                HandleExceptionOnConversationAccess(conversation, ex);
                throw;
            }
        }

        public void DeleteInstance(IConversation conversation, object o)
        {
            m_NHibernateDeleteManager.DeleteInstance(conversation, o);
        }

        public void DeleteInstance(IConversation conversation, ISet setOfObjects)
        {
            m_NHibernateDeleteManager.DeleteInstance(conversation, setOfObjects);
        }

        public void DeleteInstance(IConversation conversation, IDeleteInstanceStatus deleteInstanceStatus)
        {
            m_NHibernateDeleteManager.DeleteInstance(conversation, deleteInstanceStatus);
        }

        public bool TryDeleteInstance(IConversation conversation, object o, out ISet brokenInstances)
        {
            return m_NHibernateDeleteManager.TryDeleteInstance(conversation, o, out brokenInstances);
        }

        public bool TryDeleteInstance(IConversation conversation, ISet setOfObjects, out ISet brokenInstances)
        {
            return m_NHibernateDeleteManager.TryDeleteInstance(conversation, setOfObjects, out brokenInstances);
        }

        public bool CanDelete(IConversation conversation, object o)
        {
            return m_NHibernateDeleteManager.CanDelete(conversation, o);
        }

        public bool CanDelete(IConversation conversation, object o, out ISet brokenInstances)
        {
            return m_NHibernateDeleteManager.CanDelete(conversation, o, out brokenInstances);
        }

        public bool CanDelete(IConversation conversation, object o, out IDeleteInstanceStatus deleteInstanceStatus)
        {
            return m_NHibernateDeleteManager.CanDelete(conversation, o, out deleteInstanceStatus);
        }

        public bool CanDelete(IConversation conversation, ISet setOfObjects, out ISet brokenInstances)
        {
            return m_NHibernateDeleteManager.CanDelete(conversation, setOfObjects, out brokenInstances);
        }

        public bool CanDelete(IConversation conversation, ISet setOfObjects)
        {
            return m_NHibernateDeleteManager.CanDelete(conversation, setOfObjects);
        }

        public bool CanDelete(IConversation conversation, ISet setOfObjects, out IDeleteInstanceStatus deleteInstanceStatus)
        {
            return m_NHibernateDeleteManager.CanDelete(conversation, setOfObjects, out deleteInstanceStatus);
        }

        /// <summary>
        /// This method tells the store to sync the data currently held in memory
        /// back to the database. It does not end any conversation which may be 
        /// active or (if no conversation is active) it doesn't end any transaction
        /// in progress.
        /// </summary>
        public void Sync()
        {
            // This implementation doesn't work for active conversations.
            // A store could really sync the data in this method, but because the data
            // is bound to the conversation and syncing will end the conversation (as
            // the persister only works with committed data) we end the conversation
            // here.
            // Therefore this method ends when a conversation is active.
            if (IsConversationActive) return;

            // This is raised before any data is written, also when there is no persister and no
            // open session.
            TransactionEnding?.InvokeSafe(this, EventArgs.Empty);

            // Another way of syncing the data is inside NHibernate -> "InternalSession.Flush()".
            // But doing that we are not sure that the data is in the database. The transaction 
            // that is currently bound to internalSession may still keep the data away from the 
            // database. When rollback happens we have therefore lost our data.
            if (HasPersister)
            {
                // Past the early return, an active conversation can only be a read-only one. With
                // a persister in read-only mode, the pending work is discarded instead of written.
                if (m_ReadOnlyMode)
                {
                    Persister.Rollback(this);
                    return;
                }

                // Outside read-only mode the persister commits even when no conversation is
                // active.
                Persister.Commit(this);
            }
            else if (IsReadOnlyConversationActive)
            {
                // In a readonly conversation that is not bound to a transaction
                if ((m_Transaction == null) || (!m_Transaction.IsActive))
                {
                    throw new InvalidOperationException("Expected an active transaction for the read only conversation but got none.");
                }
                if (m_ReadOnlyMode)
                {
                    // If we are in read only mode, we just roll back, otherwise we 
                    // commit away the modifications
                    m_Transaction.Rollback();
                }
                else
                {
                    m_Transaction.Commit();
                }
                // Start a new transaction to not disturb the conversation...
                m_Transaction = InternalSession.BeginTransaction(ReadOnlyConversationIsolationLevel);
            }
            else
            {
                // InternalSession can be null (if no other query was called before)
                // In this case we don't need to sync at all...
                if (InternalSession != null && InternalSession.IsOpen)
                {
                    // We simply commit a new transaction, to sync data back
                    // to database with a transaction in which nearly no changes
                    // are expected (except flush stuff)
                    InternalSession.BeginTransaction(IsolationLevel.Serializable).Commit();
                }
            }
        }

        public T GetDomainRepository<T>() where T: class
        {
            // We have to care about special code for calls made from serialization/ deserialization
            // caused by .NET remoting TCP calls.
            // Some call ends in a method call like this, however we can't declare a 
            // class here that is defined in the domain application, so we can't simply write 
            // "as T" here, as it would always cause the T to be null... O.k. so we must ask, 
            // if we can cast the object reference from the dictionary as the required type!

            IDomainRepository repository;
            // After the first scan, lookups by interface are answered from
            // m_DomainRepositoryByInterface. A repository added later that also fits T does not
            // cause the duplicate error, and only DisposeRepositories clears this cache.
            if (!m_DomainRepositoryByInterface.TryGetValue(typeof(T), out repository))
            {
                // A repository matches when it can be cast to T, and exactly one must match. Two
                // repositories implementing the same interface make every lookup for it fail.
                var matchingRepository = m_RegisteredDomainRepositories.Values.Where(value => value as T != null).ToList();

                if (matchingRepository.Count == 0)
                {
                    throw new InvalidOperationException($"No domain repository registered for type {typeof(T)}.");
                }
                if (matchingRepository.Count > 1)
                {
                    throw new InvalidOperationException($"More than one domain repository registered for type {typeof(T)}.");
                }
                repository = matchingRepository[0];
                m_DomainRepositoryByInterface.Add(typeof(T), repository);
            }

            return (T) (object) repository;
        }

        [Browsable(true)]
        [LocalizableDisplayName(typeof(Property), "DisplayNameState")]
        [Description("Gets State")]
        public DomainModelStoreState State
        {
            get { return m_State; }
            protected set { m_State = value; }
        }

        [ReadOnly(true)]
        [TypeConverter(typeof(DictionaryConverter))]
        public IDictionary<string, IClassMetadata> ClassMetaData
        {
            get
            {
                if (m_ClassMetadata == null)
                {
                    m_ClassMetadata = SessionFactory.GetAllClassMetadata();
                    if (m_ClassMetadata == null) throw new InvalidOperationException(Messages.ClassMetaDataIsNull);
                }
                return m_ClassMetadata;
            }
        }

        /// <summary>
        /// Exposes the stores configuration, used by the test environment to compare
        /// test scenarios to model configuration.
        /// </summary>
        [ReadOnly(true)]
        public NHibernateStoreConfiguration Configuration { get; private set; }

        /// <summary>
        /// Returns the persistent types.
        /// </summary>
        [TypeConverter(typeof(CollectionConverter))]
        [Editor(typeof(CollectionEditor), typeof(UITypeEditor))]
        public ICollection<Type> PersistentTypes
        {
            get
            {
                return Activator.DomainTypes.Select(config => Type.GetType(config.Implementation)).ToList();
            }
        }

        public IObjectBuilderService ObjectBuilderService
        {
            get
            {
                return m_ObjectBuilderService;
            }
            set
            {
                if (m_ObjectBuilderService != value)
                {
                    m_ObjectBuilderService = value;

                    // If the activator is a DefaultDomainActivator, we provide the IObjectBuilderService
                    // to it as well.
                    var activator = Activator as DefaultDomainActivator;
                    if (activator != null)
                    {
                        activator.ObjectBuilderService = value;
                    }
                }
            }
        }

        public IExtensionRegistry ExtensionRegistry { get; set; }

        public void Configure(NHibernateStoreConfiguration configuration)
        {
            Configuration = configuration;
        }

        /// <summary>
        /// Tells the store, if a given configuration is valid.
        /// </summary>
        /// <param name="configuration">The configuration to be checked</param>
        /// <returns>True if the configuration is valid</returns>
        public virtual bool IsConfigurationValid(NHibernateStoreConfiguration configuration)
        {
            return true;
        }

        public event EventHandler Closed;

        /// <summary>
        /// Event raised before a transaction is started. This event lets other components 
        /// (such as the version manager) react to a starting transaction. 
        /// </summary>
        public event EventHandler<EventArgs> TransactionStarting;
        /// <summary>
        /// Event raised before a transaction ends. This event lets other components 
        /// (such as the version manager) react to an ending transaction. 
        /// </summary>
        public event EventHandler<EventArgs> TransactionEnding;

        public void AddDomainRepository(IDomainRepository domainRepository)
        {
            #region Argument check

            if (domainRepository == null) throw new ArgumentNullException("domainRepository");

            #endregion

            // Ids are unique per store. A duplicate throws and leaves the first registration
            // untouched.
            if (m_RegisteredDomainRepositories.ContainsKey(domainRepository.Id))
            {
                throw new ArgumentException("The provided domain repository is already registered. " +
                                            "Please check your configuration for duplicate IDs with the name " + domainRepository.Id + ".");
            }

            m_RegisteredDomainRepositories.Add(domainRepository.Id, domainRepository);
            domainRepository.Store = this;

            // Listeners are subscribed only if MessageBus is already a repository notifier, so the
            // bus must be set before repositories are added. DisposeRepositories removes these
            // handlers.
            var repositoryListener = domainRepository as IRepositoryListener;
            var notifier = MessageBus as IRepositoryNotifier;
            if ((repositoryListener == null) || (notifier == null)) return;

            notifier.ItemCreated += repositoryListener.OnItemCreated;
            notifier.ItemUpdated += repositoryListener.OnItemUpdated;
            notifier.ItemDeleted += repositoryListener.OnItemDeleted;
            notifier.ItemListPropertyUpdated += repositoryListener.OnItemListPropertyUpdated;
        }

        public bool TryGetDomainRepository<TRepository>(string id, out TRepository foundRepository) where TRepository : IDomainRepository
        {
            foundRepository = default(TRepository);

            IDomainRepository repository;
            if (m_RegisteredDomainRepositories.TryGetValue(id, out repository))
            {
                // Returns false only for an unknown id. A repository of another type makes the
                // cast throw InvalidCastException.
                foundRepository = (TRepository)repository;
                return true;
            }
            return false;
        }

        public TRepository GetDomainRepository<TRepository>(string id) where TRepository : IDomainRepository
        {
            IDomainRepository repository;
            if (!m_RegisteredDomainRepositories.TryGetValue(id, out repository))
            {
                throw new ArgumentException("The provided DomainRepository with id " + id + " is unknown. " +
                                            "Please check your configuration and the id.", "id");
            }
            return (TRepository) repository;
        }

        public object ExecuteSqlScalar(string sql)
        {
            return ExecuteSqlScalar(sql, InternalSession);
        }

        public IDbCommand GetDbCommand(string statement)
        {
            IDbCommand command = InternalSession.Connection.CreateCommand();
            command.CommandType = CommandType.Text;
            command.CommandText = statement;
            // The command is enlisted in m_Transaction whenever one is set. The caller owns and
            // disposes the command.
            m_Transaction?.Enlist((System.Data.Common.DbCommand)command);
            return command;
        }

        public ISQLQuery CreateSqlQuery(string query)
        {
            return InternalSession.CreateSQLQuery(query);
        }

        public int ExecuteSqlStatements(IEnumerable<string> statements)
        {
            return ExecuteSqlStatements(statements, null);
        }

        public int ExecuteSqlStatements(IEnumerable<string> statements, Action statementExecuted)
        {
            var number = 0;
            // One command object is reused for all statements, and ExecuteSqlCommand resets its
            // text each time.
            IDbCommand command = InternalSession.Connection.CreateCommand();
            foreach (var sql in statements)
            {
                // Null or empty statements are skipped and not counted, e.g. ["a", "", "b"]
                // returns 2. A failing statement is logged and stops the loop, and earlier ones
                // are not undone here.
                if (string.IsNullOrEmpty(sql)) continue;
                try
                {
                    ExecuteSqlCommand(command, sql);
                    statementExecuted?.Invoke();

                    number++;
                }
                catch (Exception)
                {
                    Log.ErrorFormat("Sql statement failed: {0}", sql);
                    throw;
                }
            }
            return number;
        }

        public int ExecuteSqlStatement(string statement)
        {
            IDbCommand command = InternalSession.Connection.CreateCommand();
            int number;
            
            // An empty statement returns 0 without executing anything. Otherwise the affected-row
            // count from ExecuteNonQuery is returned.
            if (!string.IsNullOrEmpty(statement))
            {
                try
                {
                    number = ExecuteSqlCommand(command, statement);
                }
                catch (Exception)
                {
                    Log.ErrorFormat("Sql statement failed: {0}", statement);
                    throw;
                }
            }
            else
            {
                return 0;
            }
            return number;
        }

        public DatabaseMetaInformation DatabaseMetadata => ReadDatabaseMetadata();

        /// <summary>
        /// Compacts the database.
        /// </summary>
        public virtual void VacuumDatabase()
        {
        }

        /// <summary>
        /// Creates a backup and returns the path to the backup file
        /// </summary>
        /// <param name="filenameSuffix">A suffix, which is appended to the backup file</param>
        /// <exception cref="NotImplementedException">This member hasn't been implemented for this DBMS.</exception>
        public virtual string CreateBackup(string filenameSuffix)
        {
            throw new NotImplementedException("This member hasn't been implemented for this DBMS.");
        }

        /// <summary>
        /// Creates a backup in a sub folder and returns the path to the backup file
        /// </summary>
        /// <param name="filenameSuffix">A suffix, which is appended to the backup file</param>
        /// <param name="backupSubFolderName">The name of the sub folder the backup should be 
        /// created in.</param>
        /// <exception cref="NotImplementedException">This member hasn't been implemented for this DBMS.</exception>
        public virtual string CreateBackupInSubFolder(string filenameSuffix, string backupSubFolderName)
        {
            throw new NotImplementedException("This member hasn't been implemented for this DBMS.");
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        [Browsable(true)] [ReadOnly(true)] [EditorBrowsable(EditorBrowsableState.Always)]
        public string Name
        {
            get
            {
                // GetName is cached once it returns a non-empty name. An empty result is asked for
                // again on every read.
                if (string.IsNullOrEmpty(m_Name))
                {
                    m_Name = GetName();
                }
                return m_Name;
            }
        }

        public string Description
        {
            get
            {
                // The description is taken from Configuration while none is set. Assigning null or
                // empty lets the configured description come back on the next read.
                if (string.IsNullOrEmpty(m_Description) && Configuration != null)
                {
                    m_Description = Configuration.Description;
                }
                return m_Description;
            }
            set => m_Description = value ?? string.Empty;
        }

        public virtual bool IsValid => true;

        [ReadOnly(true)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public IDomainActivator Activator
        {
            get => m_Activator ?? (m_Activator = m_DomainActivatorBuilder.BuildActivator(this));

            set => m_Activator = value;
        }

        /// <summary>
        /// Are we currently in a active conversation?
        /// </summary>
        public bool IsConversationActive
        {
            get { return (m_ConversationIsActive && m_ActiveConversation is IConversation); }
        }

        [Obsolete("Shouldn't be used as it unhides internal details.")]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IConversation ActiveConversation => GetActiveConversation();

        /// <summary>
        /// Begin a new conversation (in NHibernate a new session).
        /// Sends a BeginUpdate event too.
        /// </summary>
        /// <returns>IConversation.</returns>
        public IConversation BeginConversation()
        {
            return BeginConversation(string.Empty);
        }

        /// <summary>
        /// Begin a new conversation (in NHibernate a new session).
        /// Sends a BeginUpdate event too.
        /// </summary>
        /// <param name="description">The description of the conversation - this will be used when a
        ///         message is broadcast on the message bus as the description of the operation.</param>
        /// <returns>IConversation.</returns>
        public IConversation BeginConversation(string description)
        {
            return BeginConversation(description, false);
        }

        /// <summary>
        /// Begin a new conversation (in NHibernate a new session).
        /// Sends a BeginUpdate event too.
        /// </summary>
        /// <param name="description">The description of the conversation - this will be used when a
        ///         message is broadcast on the message bus as the description of the operation.</param>
        /// <param name="suspendMessages">if set to <c>true</c> [suspend messages]. When 
        ///         true, the MessagesBus (resp. any ISuspendableMessageBus) will be suspended 
        ///         for the duration of the subsequent transaction (a.k.a. until the Commit or Rollback occurs).</param>
        /// <returns>IConversation.</returns>
        public IConversation BeginConversation(string description, bool suspendMessages)
        {
            return BeginConversation(description, suspendMessages, false);
        }

        /// <summary>
        /// Begin a new conversation (in NHibernate a new session).
        /// Sends a BeginUpdate event too.
        /// </summary>
        /// <param name="description">The description of the conversation - this will be used when a
        ///         message is broadcast on the message bus as the description of the operation.</param>
        /// <param name="suspendMessages">if set to <c>true</c> [suspend messages]. When 
        ///         true, the MessagesBus (resp. any ISuspendableMessageBus) will be suspended 
        ///         for the duration of the subsequent transaction (a.k.a. until the Commit or Rollback occurs).</param>
        /// <param name="discardEvents">Only effective if suspendMessages is true, then 
        ///         discardEvents can be set to true to discard any events that result from 
        ///         changes you make during the conversation.  If discardEvents is
        ///         true, the event may be discarded (immediately), however they 
        ///         should never be discarded on Rollback if a non-filtering suspendable-bus 
        ///         is in use. Similarly, in the case of a filtering-suspendable-bus, the 
        ///         events should never be discarded on Commit if a persister is in use;
        ///         in this later case, the events must be discarded when the Rollback occurs.</param>
        /// <returns>IConversation.</returns>
        public IConversation BeginConversation(string description, bool suspendMessages, bool discardEvents)
        {
            lock (Lock)
            {
                if (Log.IsDebugEnabled)
                {
                    Log.DebugFormat("Started new conversation ({0}). suspendMessages is set to {1}", description, suspendMessages);
                }
                // Only a bus implementing ISuspendableMessageBus is suspended. The matching resume
                // happens at the end of EndConversation.
                if (suspendMessages) SuspendMessageBus(discardEvents);

                // At most one editing conversation is allowed at a time. An active read-only one
                // is upgraded below; otherwise a fresh conversation is started.
                if (m_ConversationIsActive && m_ActiveConversation is NHibernateConversation)
                {
                    Log.Error("starting new conversation " + description + " but another conversation is still active.");
                    throw new InvalidOperationException(Messages.BeginConversationOnlyOneActiveConversation);
                }

                if (m_ConversationIsActive && m_ActiveConversation is NHibernateReadOnlyConversation)
                {
                    // Upgrading a read-only conversation keeps its transaction instead of starting
                    // a new one, so reads and writes share one database transaction. Without a
                    // persister that transaction must exist, which is why Sync restarts it after
                    // each intermediate commit.
                    if (!HasPersister && m_Transaction == null)
                    {
                        throw new InvalidOperationException(Messages.BeginConversationNoActiveTransaction);
                    }
                    //Ok, We're in a read only query, so we just "commit" the transaction (which means
                    // that the changes written during the first part of the transaction stay in the
                    // database, but we're allowed to write and commit those).
                    DebugInfo("Ending read-only conversation (" + m_ActiveConversation.Description + ").");

                    // The read-only part is counted as a conversation of its own, and the editing
                    // conversation that replaces it is counted again when it ends.
                    // m_ConversationIsActive stays true, and this path runs no schema check and
                    // raises no TransactionStarting event.
                    UpdateStatistics((INHibernateReadOnlyConversation)m_ActiveConversation);
                    m_ActiveConversation = new NHibernateConversation(this, Activator, description, m_LogProvider);
                }
                else
                {
                    // The schema check runs before the flag is set, so a version mismatch leaves
                    // the store without an active conversation.
                    EnsureDatabaseSchemaIsUpToDate();
                    m_ConversationIsActive = true;
                    m_ActiveConversation = new NHibernateConversation(this, Activator, description, m_LogProvider);
                    BeginTransaction(IsolationLevel.ReadCommitted);
                }

                // m_Operation is cleared only in EndConversation's finally block. A value here
                // means an earlier editing conversation never went through Commit or Rollback.
                if (m_Operation != null)
                {
                    Log.Error("Did not expect to find an active operation. Check the clean-up code for conversations.");
                    throw new InvalidOperationException(Messages.BeginConversationCheckCleanUpCode);
                }

                // The operation returned here is finished by EndConversation, which raises
                // EndUpdate with it.
                m_Operation = this.MessageBus.RaiseBeginUpdate(this, suspendMessages, description);
                m_Operation.Status = OperationStatus.Active;

                return GetActiveConversation();
            }
        }

        public IReadOnlyConversation BeginOrReuseReadOnlyConversation()
        {
            return BeginOrReuseReadOnlyConversation(string.Empty);
        }

        public virtual IReadOnlyConversation BeginOrReuseReadOnlyConversation(string description)
        {
            lock (Lock)
            {
                DebugInfo("Started new read-only conversation (" + description + ").");
                NumberOfReadOnlyConversationsRequested++;

                // Any active conversation, editing or read-only, is handed out again. For example,
                // three calls while one is open give Requested 3 and Created 1. The caller does
                // not own a reused conversation.
                if (IsConversationActive || IsReadOnlyConversationActive)
                {
                    return m_ActiveConversation;
                }

                NumberOfReadOnlyConversationsCreated++;

                m_ConversationIsActive = true;
                EnsureDatabaseSchemaIsUpToDate();
                m_ActiveConversation = new NHibernateReadOnlyConversation(this, description, m_LogProvider);
                BeginTransaction(ReadOnlyConversationIsolationLevel);
                return m_ActiveConversation;
            }
        }

        /// <summary>
        /// Tries to begin a new conversation (dependent to whether a conversation is active or not). If a conversation is active it is reused otherwise it is created.
        /// If a conversation is created it is also registered with the message bus (with some number of message bus calls).  Be sure to use a try .... finally statement
        /// to call end or commit on the conversation.
        /// </summary>
        /// <param name="description">The description.</param>
        /// <param name="suspendMessages">if set to <c>true</c> [suspend messages].</param>
        /// <param name="discardEvents">Only effective if suspendMessages is true, then 
        ///     discardEvents can be set to true to discard any events that result from 
        ///     changes you make during the conversation.  If discardEvents is
        ///     true, the event may be discarded (immediately), however they 
        ///     should never be discarded on Rollback if a non-filtering suspendable-bus 
        ///     is in use. Similarly, in the case of a filtering-suspendable-bus, the 
        ///     events should never be discarded on Commit if a persister is in use;
        ///     in this later case, the events must be discarded when the Rollback occurs.</param>
        /// <param name="activeConversation">The conversation that became activated. Does not differentiate whether the conversation was one created or reused</param>
        /// <returns>True if a new converation was active, false if the current one was reused. Useful in using blocks</returns>
        public bool BeginOrReuseConversation(string description, bool suspendMessages, bool discardEvents, out IConversation activeConversation)
        {
            // Only an editing conversation is reused. With a read-only one active,
            // BeginConversation upgrades it and true is returned. Only on true does the caller own
            // the conversation and have to end it.
            bool isNewConversation = !IsConversationActive;
            activeConversation = isNewConversation ? BeginConversation(description, suspendMessages, discardEvents) : GetActiveConversation();
            return isNewConversation;
        }

        /// <summary>
        /// Tries to begin a new conversation (dependent to whether a conversation is active or not). If a conversation is active it is reused otherwise it is created.
        /// If a conversation is created it is also registered with the message bus (with some number of message bus calls).  Be sure to use a try .... finally statement
        /// to call end or commit on the conversation.
        /// </summary>
        /// <param name="description">The description.</param>
        /// <param name="suspendMessages">if set to <c>true</c> [suspend messages].</param>
        /// <param name="activeConversation">The conversation that became activated. Does not differentiate whether the conversation was one created or reused</param>
        /// <returns>True if a new converation was active, false if the current one was reused. Useful in using blocks</returns>
        public bool BeginOrReuseConversation(string description, bool suspendMessages, out IConversation activeConversation)
        {
            return BeginOrReuseConversation(description, suspendMessages, false, out activeConversation);
        }

        /// <summary>
        /// Tries to begin a new conversation (dependent to whether a conversation is active or not). If a conversation is active it is reused otherwise it is created.
        /// In either case, any messages published (including electronic messages) are enqueued and published as necessary (when the resulting conversation is committed).
        /// Be sure to use a try .... finally statement to ensure that a resulting commit or rollback is performed on the conversation. 
        /// </summary>
        /// <param name="description">The description.</param>
        /// <param name="activeConversation">The conversation that became activated. Does not differentiate whether the conversation was one created or reused</param>
        /// <returns>True if a new conversation was active, false if the current one was reused. Useful in using blocks</returns>
        public bool BeginOrReuseConversation(string description, out IConversation activeConversation)
        {
            return BeginOrReuseConversation(description, true, out activeConversation);
        }

        /// <summary>
        /// Tries to begin a new conversation (dependent to whether a conversation is active or not). If a conversation is active it is reused otherwise it is created.
        /// In either case, any messages published (including electronic messages) are enqueued and published as necessary (when the resulting conversation is committed).
        /// Be sure to use a try .... finally statement to ensure that a resulting commit or rollback is performed on the conversation. 
        /// </summary>
        /// <param name="activeConversation">The conversation that became activated. Does not differentiate whether the conversation was one created or reused</param>
        /// <returns>True if a new converation was active, false if the current one was reused.  Useful in using blocks.</returns>
        public bool BeginOrReuseConversation(out IConversation activeConversation)
        {
            return BeginOrReuseConversation(string.Empty, out activeConversation);
        }

        public IList<TInstance> Query<TInstance>(object queryObject)
        {
            return Query<TInstance>(null, queryObject);
        }

        /// <summary>
        /// Unlike Query&lt;TInstance&gt;(object), this overload checks the schema and logs an error
        /// when called during an active conversation.
        /// </summary>
        public IList<object> Query(object queryObject)
        {
            EnsureDatabaseSchemaIsUpToDate();
            CheckForActiveConversation();
            return Query(null, queryObject);
        }

        [Browsable(false)]
        public IExtendingPropertyService ExtendingPropertyService 
        {
            get
            {
                return m_ExtendingPropertyService;
            }
            set
            {
                m_ExtendingPropertyService = value;
                // Reading Activator builds it if it has not been built yet.
                if (Activator == null) return;
                var preparer = Activator.InstancePreparer as InstancePreparer;
                if (preparer != null)
                {
                    preparer.ExtendingPropertyService = value;
                }
            }
        }

        public void ExecuteConversation(Action<ConversationExecutionArgs> action, string description)
        {
            var args = new ConversationExecutionArgs(null);
            var data = new ConversationExecutionData(action)
            {
                ExecutionArguments = args,
                ReuseConversation = true,
                Description = description
            };
            ExecuteConversation(data);
        }

        public void ExecuteConversation(ConversationExecutionData executionData)
        {
            if (executionData == null)
            {
                throw new ArgumentNullException("executionData");
            }

            IConversation conversation;
            bool neededToBeginConversation = true;
            if (executionData.ReuseConversation)
            {
                neededToBeginConversation = BeginOrReuseConversation(executionData.Description, executionData.SuspendMessages,
                    executionData.DiscardEvents, out conversation);
            }
            else
            {
                conversation = BeginConversation(executionData.Description, executionData.SuspendMessages, executionData.DiscardEvents);
            }

            try
            {
                // Execution function wins, but executionData.Result may be set by the execution function
                executionData.ExecutionFunction(executionData.ExecutionArguments);

                // A reused conversation is never committed, rolled back or disposed here; its
                // owner ends it.
                if (neededToBeginConversation)
                {
                    // Only a result equal to a success result commits. Any other outcome rolls
                    // back without an exception.
                    if (executionData.ExecutionArguments.Result == ExecutionResult.CreateSuccess())
                    {
                        executionData.BeforeCommitFunction(executionData.ExecutionArguments);
                        conversation.Commit();
                        executionData.AfterCommitFunction(executionData.ExecutionArguments);
                    }
                    else
                    {
                        ExecuteRollback(executionData, conversation, null);
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the action, the commit hooks or Commit itself lead here. The
                // rollback hooks receive the exception, which is then rethrown.
                if (neededToBeginConversation)
                {
                    ExecuteRollback(executionData, conversation, ex);
                }
                // Rethrow our exception
                throw;
            }
            finally
            {
                // Need to only dispose the conversation if we created it. If we were reusing another's conversation
                // we release by the conversation owner.
                if (neededToBeginConversation)
                {
                    conversation.Dispose();
                }
            }
        }

        public event EventHandler Closing;

        public void RaiseClosedEvent()
        {
            if (Closed != null)
            {
                Closed(this, new EventArgs());
            }
        }

        public void RaiseClosingEvent()
        {
            if (Closing != null)
            {
                Closing(this, new EventArgs());
            }
        }

        public IMessageBus MessageBus
        {
            get
            {
                return m_MessageBus;
            }
            set
            {
                m_MessageBus = value;

                // Reading Activator builds it if needed, so setting the bus also creates the
                // activator.
                IMessageBusAware preparer = Activator.InstancePreparer as IMessageBusAware;
                if (preparer != null) 
                {
                    preparer.MessageBus = value;
                }
                Activator.MessageBus = value;
            }
        }


        #region Statistics

        public int NumberOfConversations { get; private set; }
        public int NumberOfReadOnlyConversationsRequested { get; private set; }
        public int NumberOfReadOnlyConversationsCreated { get; private set; }

        public IEnumerable<string> OrphanedConversations => m_OrphanedConversations;

        public IEnumerable<KeyValuePair<string, object>> PersistenceBackEndStatistics
        {
            get
            {
                // The field is checked rather than the property, so reading statistics never opens
                // a session.
                if (m_InternalSession == null) return new KeyValuePair<string, object>[0];
                
                return new[]
                {
                    new KeyValuePair<string,object>("# Collections in Session", InternalSession.Statistics.CollectionCount),
                    new KeyValuePair<string, object>("# Domain Objects in Session", InternalSession.Statistics.EntityCount)
                };
            }
        }

        public ICollection<IConversationStatistics> ConversationStatistics
        {
            get { return m_ConversationStatistics; }
        }

        #endregion Statistics

        public IQueryable<T> Query<T>()
        {
            EnsureDatabaseSchemaIsUpToDate();
            return InternalSession.Query<T>();
        }

        public void AddDeleteRule<TDomainObject>(DeleteRule<TDomainObject> rule)
        {
            m_NHibernateDeleteManager.AddDeleteRule(rule);
        }

        public void AddDeleteRule(IDeleteRule rule)
        {
            m_NHibernateDeleteManager.AddDeleteRule(rule);
        }

        public IList<IDeleteRule> GetDeleteRules<TDomainObject>()
        {
            return m_NHibernateDeleteManager.GetDeleteRules<TDomainObject>();
        }

        /// <summary>
        /// The info is captured on the first call and kept, so it reflects the database before any
        /// later ChangeDatabaseInfo or reopening.
        /// </summary>
        public IDatabaseInfo GetOriginalDatabaseInfo()
        {
            if (m_OriginalDatabaseInfo == null)
            {
                m_OriginalDatabaseInfo = GetCurrentDatabaseInfo();
            }
            return m_OriginalDatabaseInfo;
        }

        public void ChangeDatabaseInfo(string component, CreateStoreBackupStrategy backupStrategy)
        {
            if (m_FrozenDatabaseInfo != null)
            {
                throw new InvalidOperationException("Attempt to change a frozen database info.");
            }
            // The backup is taken before the update. The base CreateBackupInSubFolder throws
            // NotImplementedException, so Backup works only when a derived store overrides it. The
            // suffix gets a leading dash, e.g. prefix "pre" becomes "-pre".
            if (backupStrategy.Backup)
            {
                CreateBackupInSubFolder($"-{backupStrategy.BackupFilePrefix}", backupStrategy.BackupFolderName);
            }
            // The statement has no where clause, so every row of databaseschemaversion gets the
            // component. A null component is written as an empty string.
            const string sql = "update databaseschemaversion set component = @component;";
            IDbCommand command = InternalSession.Connection.CreateCommand();
            var parameter = command.CreateParameter();
            parameter.ParameterName = "@component";
            parameter.Value = component ?? string.Empty;
            command.Parameters.Add(parameter);
            try
            {
                ExecuteSqlCommand(command, sql);
            }
            catch (Exception)
            {
                Log.ErrorFormat("Sql statement failed: {0}", sql);
                throw;
            }
        }

        public void FreezeDatabaseInfo()
        {
            m_FrozenDatabaseInfo = GetCurrentDatabaseInfo();
        }

        public string RightTag { get; set; }

        /// <summary>
        /// Used for DbUpdates where handling the version check bring in
        /// a chicken and egg situation.
        /// </summary>
        /// <returns></returns>
        public IDisposable DisableVersionCheckForDatabaseUpdate()
        {
            return new DisableDatabaseVersionCheckImp(this);
        }

        /// <summary>
        /// The transaction returned here is not stored in m_Transaction. Sync, EndConversation and
        /// the SQL helpers therefore neither enlist into it nor end it, and the caller owns it.
        /// </summary>
        NHibernate.ITransaction INHibernateTransactionAware.BeginTransaction(IsolationLevel isolationLevel)
        {
            InternalSession.FlushMode = FlushMode.Commit;
            return InternalSession.BeginTransaction(isolationLevel);
        }

        /// <summary>
        /// Returns the persister.
        /// </summary>
        public IPersister Persister
        {
            get
            {
                // GetPersister runs once, and a null result is cached too. An ExtensionRegistry
                // set later has no effect unless Persister is assigned.
                if (!m_PersisterEvaluated)
                {
                    m_LazyPersister = GetPersister();
                    m_PersisterEvaluated = true;
                }
                return m_LazyPersister;
            }

            set
            {
                // Assigning marks the persister as resolved, so GetPersister is not consulted
                // afterwards. Null means the store uses its own transactions.
                m_LazyPersister = value;
                m_PersisterEvaluated = true;
            }
        }

        ~NHibernateStore()
        {
            Dispose(false);
        }

        public override string ToString()
        {
            return Name ?? base.ToString();
        }

        private void EnsureDatabaseSchemaIsUpToDate()
        {
            if (m_DatabaseSchemaVersionHasBeenChecked)
            {
                return;
            }
            // The store is marked as checked before the database is read, so the comparison runs
            // at most once per opened store, including when it throws or when verification is
            // switched off. Close resets the flag, and DisableVersionCheckForDatabaseUpdate sets
            // it for a scope.
            m_DatabaseSchemaVersionHasBeenChecked = true;

            if (!PersistenceConfigurableSettings.GetVerifyDatabaseSchemaVersion)
            {
                return;
            }

            var expectedMajor = Product.Version.Major;
            var expectedMinor = Product.Version.Minor;
            var expectedRelease = Product.Version.ThirdPart;

            var databaseInfo = GetCurrentDatabaseInfo();
            var schemaVersion = databaseInfo.SchemaVersion;

            // Major, minor and third part must match exactly. For example, product 3.4.2 accepts
            // schema 3.4.2 and rejects 3.4.1 and 3.5.2. Further version parts are not compared.
            if (schemaVersion.Major != expectedMajor ||
                schemaVersion.Minor != expectedMinor ||
                schemaVersion.Release != expectedRelease)
            {
                throw new DatabaseSchemaException(
                    string.Format(
                        Messages.VerifyDatabaseSchemaVersionUnexpectedVersion,
                        expectedMajor,
                        expectedMinor,
                        expectedRelease,
                        schemaVersion,
                        PersistenceConfigurableSettings.GetDatabaseSynonymForGui));
            }
        }

        /// <summary>
        /// Creates a new local database from database DDL script. 
        /// </summary>
        /// <param name="databaseFileName">Filename of the database that should be created.</param>
        /// <param name="databaseKind">The kind of database.</param>
        /// <param name="administration">Desired store administration.</param>
        protected void CreateNewLocalDatabase(string databaseFileName, string databaseKind, INHibernateStoreAdministration administration)
        {
            var fileName = administration.GetRealDatabaseFilename(databaseFileName);
            administration.InitDatabase(databaseFileName);
            if (Product != null)
            {
                administration.RecreateDatabase(databaseFileName, databaseKind, Product);
            }
            else
            {
                administration.RecreateDatabase(databaseFileName, databaseKind);
            }
            // The resolved file name is checked, while RecreateDatabase receives the unresolved
            // one. A missing file after creation throws.
            if (!File.Exists(fileName))
            {
                throw new InvalidOperationException(String.Format(Messages.CreatNewLocalDatabaseFailed, fileName));
            }
        }

        private ISession OpenSession()
        {
            lock (Lock)
            {
                // Authentication has to be settled first, because the session factory built on
                // first use below is configured from it.
                EnsureAuthenticationIsSet();

                Log.DebugFormat("Opening store.");

                ISession internalSession = SessionFactory.OpenSession(m_SessionInterceptorBuilder.BuildSessionInterceptor(this));
                // These steps apply to every new session. The state becomes Open only after all
                // of them succeed.
                ConfigureNHibernateSnapshotHandling(internalSession);

                ConfigureDatabase(internalSession);

                EnableStandardFilters(internalSession);

                m_State = DomainModelStoreState.Open;
                Log.DebugFormat("Completed opening store.");
                return internalSession;
            }
        }

        private void ConfigureNHibernateSnapshotHandling(ISession session)
        {
            var snapshotByDefault = PersistenceConfigurableSettings.SnapshotDataPerDefault;
            Log.DebugFormat("Store DefaultReadOnly is set to '{0}'.", !snapshotByDefault);

            // With snapshots off, entities load read-only by default, so NHibernate keeps no
            // snapshot and does not dirty-check or update them.
            session.DefaultReadOnly = !snapshotByDefault;
        }

        private void EnableStandardFilters(ISession session)
        {
            // The filter is enabled only when the mappings define it, because NHibernate rejects
            // an unknown filter name. Once enabled, it applies to every query of the session.
            if (session.SessionFactory.DefinedFilterNames.Contains(DeletedEntitiesFilterName))
            {
                session.EnableFilter(DeletedEntitiesFilterName);
            }
        }

        protected virtual void ConfigureDatabase(ISession session)
        {
            /* Configuration can be overridden, e.g. for database settings */
        }

        private void Close()
        {
            lock (Lock)
            {
                if (Log.IsDebugEnabled)
                {
                    Log.Debug("Closing internal session");
                }

                if (Log.IsErrorEnabled)
                {
                    // The descriptions collected by RollbackOrphaned are reported here.
                    foreach (var conversation in OrphanedConversations)
                    {
                        Log.ErrorFormat("Conversation has not been committed or rollbacked: '{0}'.", conversation);
                    }
                }

                // IsClosing is set before InternalSession is touched, because in any other state the
                // getter would open a new session just to close it.
                m_State = DomainModelStoreState.IsClosing;

                if (InternalSession != null && InternalSession.IsOpen)
                {
                    if (!m_ReadOnlyMode && HasPersister)
                    {
                        InternalSession.Clear();
                    }

                    InternalSession.Close();
                    InternalSession.Dispose();
                    // The field is cleared so that the getter opens a new session once the state
                    // is back to Closed.
                    m_InternalSession = null;
                }

                if (m_SessionFactory != null)
                {
                    m_SessionFactory.Close();
                    m_SessionFactory.Dispose();
                    m_SessionFactory = null;
                }

                // Every repository is unregistered and its bus handlers detached. Repositories
                // must be added again after reopening, and the interface lookup cache is emptied
                // with them.
                DisposeRepositories();

                m_State = DomainModelStoreState.Closed;

                // The next session opened runs the schema check again.
                m_DatabaseSchemaVersionHasBeenChecked = false;

                if (MessageBus != null)
                {
                    MessageBus.RaiseDomainModelStoreChanged(DomainModelStoreEventType.Closed, this);
                }

                m_SessionFactory = null;
            }
        }

        private void DisposeRepositories()
        {
            var repositoryNotifier = MessageBus as IRepositoryNotifier;

            foreach (var repository in m_RegisteredDomainRepositories.Values)
            {
                var disposableRepository = repository as IDisposable;
                disposableRepository?.Dispose();

                if (repositoryNotifier == null) continue;

                var repositoryListener = repository as IRepositoryListener;
                if (repositoryListener == null) continue;
                repositoryNotifier.ItemCreated -= repositoryListener.OnItemCreated;
                repositoryNotifier.ItemUpdated -= repositoryListener.OnItemUpdated;
                repositoryNotifier.ItemDeleted -= repositoryListener.OnItemDeleted;
                repositoryNotifier.ItemListPropertyUpdated -= repositoryListener.OnItemListPropertyUpdated;
            }

            m_RegisteredDomainRepositories.Clear();
            m_DomainRepositoryByInterface.Clear();
        }

        private void EndConversation(IConversation conversation, bool success)
        {
            lock (Lock)
            {
                // Only requires that some conversation is active; the argument is not compared
                // with m_ActiveConversation. It must implement INHibernateConversation for the
                // statistics cast below.
                if (!m_ConversationIsActive)
                {
                    throw new InvalidOperationException(Messages.EndConversationNoConversationActive);
                }
                
                TransactionEnding?.InvokeSafe(this, EventArgs.Empty);

                try
                {
                    if (HasPersister)
                    {
                        DebugInfo($"Ending conversation {conversation.Description} with success = {success}");
                        if (success)
                        {
                            try
                            {
                                // In read-only mode even a successful conversation is rolled back,
                                // so nothing is written.
                                if (m_ReadOnlyMode)
                                {
                                    Persister.Rollback(this);
                                }
                                else
                                {
                                    Persister.Commit(this);
                                }
                            }
                            catch (Exception ex)
                            {
                                DebugInfo($"Commit of conversation {conversation.Description} failed: {ex}");
                                throw;
                            }
                        }
                        else
                        {
                            Persister.Rollback(this);

                            if (Log != null && Log.IsWarnEnabled)
                            {
                                Log.Warn("Rollback for conversation " + conversation.Description + " requested, " +
                                         "but Rollback is ATM not supported.");
                            }
                        }
                    }
                    else if (m_Transaction != null)
                    {
                        DebugInfo($"Ending conversation {conversation.Description} with success = {success}");
                        if (success)
                        {
                            try
                            {
                                if (m_ReadOnlyMode)
                                {
                                    // If we are in read only mode, we just roll back, otherwise we 
                                    // commit away the modifications
                                    m_Transaction.Rollback();
                                }
                                else
                                {
                                    m_Transaction.Commit();
                                }
                                // The flush mode is set back to Auto only after a successful end
                                // without a persister. A rollback leaves FlushMode.Commit on the
                                // session.
                                InternalSession.FlushMode = FlushMode.Auto; //default flushing the session
                            }
                            catch (Exception e)
                            {
                                DebugInfo($"Commit of conversation {conversation.Description} failed: {e}");
                                throw;
                            }
                        }
                        else
                        {
                            m_Transaction.Rollback();
                            Log.Warn("Rollback for conversation " + conversation.Description + " requested, " +
                                     "but Rollback is ATM not supported.");
                        }
                    }

                    // Statistics are skipped when commit or rollback throws, while the finally
                    // block still runs.
                    UpdateStatistics((INHibernateConversation)conversation);
                    LogStatistics();
                }
                finally
                {
                    // Any non-early exit of this method ensures a committed (maybe not successful!!! We don't know
                    // here) transaction exists. If we get an early exit the transaction can live another step
                    // and commit in a further call.
                    m_Operation.Status = OperationStatus.Finishing;
                    
                    // This block runs whether the commit or rollback succeeded or threw. The store
                    // always leaves the conversation state, and m_Transaction is dropped without a
                    // further commit, so a failed commit is not retried here.
                    m_ConversationIsActive = false; // Reopen conversation
                    m_ActiveConversation = null;
                    m_Transaction = null;

                    conversation.Dispose();

                    // The operation is moved into a local and the field cleared before EndUpdate
                    // is raised. A handler that begins a new conversation in response then passes
                    // the leftover-operation check in BeginConversation.
                    var operation = m_Operation;
                    m_Operation = null;

                    // The bus is resumed with the outcome before EndUpdate is raised. Resuming is
                    // skipped when this store did not suspend it.
                    ResumeMessageBus(success);

                    operation.FinalState = success
                        ? FinalOperationState.Success
                        : FinalOperationState.Failure;
                    operation.Status = OperationStatus.Complete;

                    MessageBus.RaiseEndUpdate(operation);
                }
            }
        }

        private void LogStatistics()
        {
            if (!Log.IsDebugEnabled) return;

            foreach (KeyValuePair<string, object> p in PersistenceBackEndStatistics)
            {
                Log.DebugFormat("NH Stats: {0}: {1}", p.Key, p.Value);
            }
        }

        private void UpdateStatistics(INHibernateReadOnlyConversation conversation)
        {
            NumberOfConversations++;
            m_ConversationStatistics.AddLast(new ConversationStatistics(conversation.Description, conversation.StartedAt));
            // Only the latest 100 entries are kept; adding the 101st drops the oldest.
            // NumberOfConversations keeps counting past that.
            if (m_ConversationStatistics.Count > MaxConversationStatisticsEntries)
            {
                m_ConversationStatistics.RemoveFirst();
            }
        }

        public void HandleExceptionOnConversationAccess(IReadOnlyConversation conversation, Exception exception)
        {
            if (!Log.IsErrorEnabled) return;

            // A null conversation is accepted. This only logs and leaves rethrowing to the caller.
            Log.Error(conversation == null || string.IsNullOrEmpty(conversation.Description)
                ? "Operation on conversation raised an exception."
                : "Operation on conversation (" + conversation.Description + ") raised an exception.", exception);
        }

        internal void DebugInfo(string message)
        {
            if (!Log.IsDebugEnabled) return;
            
            Log.Debug(message);
        }

        private void CheckForActiveConversation()
        {
            lock (Lock)
            {
                // This only logs; the query still runs on the session of the active conversation.
                if (m_ConversationIsActive)
                {
                    Log.Error("Query without conversation context during active conversation.");
                }
            }
        }

        internal bool IsDomainObjectPersistent(object o)
        {
            var persistable = o as IPersistable;
            // Transient objects report false without asking the session. Otherwise only objects
            // attached to InternalSession count, so an entity loaded by another session reports
            // false.
            if (persistable != null && persistable.IsTransient)
            {
                return false;
            }
            return InternalSession.Contains(o);
        }

        private void SuspendMessageBus(bool discardEvents)
        {
            var suspendableMessageBus = this.MessageBus as ISuspendableMessageBus;
            if (suspendableMessageBus != null)
            {
                m_NeedToResumeMessageBus = true;
                suspendableMessageBus.Suspend(discardEvents);
            }
        }

        private void ResumeMessageBus(bool success)
        {
            // If there is no currently active conversation, this might mean that we are just suspended / resumed.
            // This is a typical use case when we are using session-per-entity synchronization and operating in
            // automatic close mode.
            if (!(this.MessageBus is ISuspendableMessageBus) || !m_NeedToResumeMessageBus) return;

            // The flag is cleared before Resume, so a throwing Resume is not repeated at the next
            // conversation end.
            m_NeedToResumeMessageBus = false;
            ((ISuspendableMessageBus) this.MessageBus).Resume(success);
        }

        /// <summary>
        /// The defaults are written into the given map, and existing entries with these keys are
        /// overwritten.
        /// </summary>
        protected static void SetDefaultNHibernateProperties(IDictionary<string, string> propertyMap)
        {
            // The provider must be set to this one - as we have at least to support Oracle (where there must
            // be a blank between SELECT and any column that is cast... 
            propertyMap["connection.provider"] = "NHibernate.Connection.DriverConnectionProvider";
            // Allows to switch in debugging mode if needed...
            propertyMap["show_sql"] = "false";

            propertyMap["use_outer_join"] = "true";
            // Maybe needed to begin with in SQLite
            propertyMap["query.substitutions"] = "true 1, false 0";

            // Up to five statements are sent per ADO.NET batch where the driver supports batching.
            propertyMap["adonet.batch_size"] = "5";
        }

        private object ExecuteSqlScalar(string sql, ISession session)
        {
            using (IDbCommand command = session.Connection.CreateCommand())
            {
                command.CommandType = CommandType.Text;
                command.CommandText = sql;

                if (m_Transaction != null && m_Transaction.IsActive)
                {
                    m_Transaction.Enlist((System.Data.Common.DbCommand)command);
                }

                return command.ExecuteScalar();
            }
        }

        protected void ExecuteSqlStatementWithoutTransaction(string sql)
        {
            ExecuteSqlStatementWithoutTransaction(sql, InternalSession);
        }

        protected void ExecuteSqlStatementWithoutTransaction(string sql, ISession session)
        {
            using (IDbCommand command = session.Connection.CreateCommand())
            {
                try
                {
                    ExecuteSqlCommand(command, sql);
                }
                catch (Exception)
                {
                    Log.ErrorFormat("Sql statement failed: {0}", sql);
                    throw;
                }
            }
        }

        private int ExecuteSqlCommand(IDbCommand command, string sql)
        {
            command.CommandText = sql;
            command.CommandType = CommandType.Text;

            // Commands join the store's transaction only while it is active; otherwise they run
            // outside any store transaction.
            if (m_Transaction != null && m_Transaction.IsActive)
            {
                m_Transaction.Enlist((System.Data.Common.DbCommand)command);
            }
            return command.ExecuteNonQuery();
        }

        private ICollection<string> ExecuteSqlCommandWithResult(IDbCommand command, string sql, string field)
        {
            command.CommandText = sql;
            command.CommandType = CommandType.Text;

            if (m_Transaction != null && m_Transaction.IsActive)
            {
                m_Transaction.Enlist((System.Data.Common.DbCommand)command);
            }

            using (IDataReader dataReader = command.ExecuteReader())
            {
                try
                {
                    List<string> result = new List<string>();
                    while (dataReader.Read())
                    {
                        // Each row's value of field is turned into text, and a database NULL
                        // becomes an empty string.
                        result.Add(dataReader[field].ToString());
                    }
                    dataReader.Close();
                    return result;
                }
                finally
                {
                    dataReader.Dispose();
                }
            }
        }

        private DatabaseMetaInformation ReadDatabaseMetadata()
        {
            using (IDbCommand command = InternalSession.Connection.CreateCommand())
            {
                ICollection<string> tables;
                try
                {
                    // This reads SQLite's sqlite_master catalog, so it works only on a SQLite
                    // connection.
                    tables = ExecuteSqlCommandWithResult(command, "SELECT name FROM sqlite_master WHERE type='table' ORDER BY name;", "name");
                }
                catch (Exception)
                {
                    Log.ErrorFormat("Sql statement failed: {0}", "SELECT name FROM sqlite_master WHERE type='table' ORDER BY name;");
                    throw;
                }

                var tableList = new List<TableMetaInformation>();

                if (tables != null)
                {
                    foreach (var table in tables)
                    {
                        var schema = GetSchemaForTable(table);
                        tableList.Add(new TableMetaInformation(table, schema));
                    }
                }

                return new DatabaseMetaInformation(tableList);
            }
        }

        private string GetSchemaForTable(string tableName)
        {
            string schema;

            IDbCommand command = InternalSession.Connection.CreateCommand();
            var sql = "select sql " +
                      " from sqlite_master " +
                      " where name = @tableName;";
            var parameter = command.CreateParameter();
            parameter.ParameterName = "@tableName";
            parameter.Value = tableName;
            command.Parameters.Add(parameter);
            try
            {
                // The result is null when sqlite_master has no row for the name. The sql column
                // holds the table's CREATE statement.
                schema = ExecuteSqlCommandWithResult(command, sql, "sql").FirstOrDefault();
            }
            catch (Exception)
            {
                Log.ErrorFormat("Sql statement failed: {0}", sql);
                throw;
            }
            return schema;
        }

        private void Dispose(bool disposing)
        {
            // Only an explicit Dispose of an opened store closes the session and factory. From the
            // finalizer, or when the store is not opened, only the state changes to Disposed.
            if (!m_IsAlreadyDisposed & disposing)
            {
                if (State == DomainModelStoreState.Open)
                {
                    Close();
                    m_IsAlreadyDisposed = true;
                }
            }
            m_State = DomainModelStoreState.Disposed;
        }

        private IConversation GetActiveConversation()
        {
            EnsureDatabaseSchemaIsUpToDate();
            // A read-only conversation does not qualify; only an active editing conversation is
            // returned.
            if (m_ConversationIsActive && m_ActiveConversation != null && m_ActiveConversation is IConversation)
            {
                return (IConversation)m_ActiveConversation;
            }
            throw new InvalidOperationException(Messages.GetActiveConversationIsNotAvailable);
        }

        /// <summary>
        /// Starts a new transaction with the given isolation level. If a persister is used, only the
        /// flush mode of the session is set and no database transaction is started.
        /// </summary>
        private void BeginTransaction(IsolationLevel isolationLevel)
        {
            // This is raised before the flush mode changes, also on the persister path.
            TransactionStarting?.InvokeSafe(this, EventArgs.Empty);

            // With a persister, FlushMode.Never keeps NHibernate from writing changes itself and
            // no database transaction is held; the persister's Commit or Rollback decides. Without
            // one, changes reach the database only when m_Transaction commits.
            if (HasPersister)
            {
                InternalSession.FlushMode = FlushMode.Never;
            }
            else
            {
                InternalSession.FlushMode = FlushMode.Commit;
                m_Transaction = InternalSession.BeginTransaction(isolationLevel);
            }
        }

        private void ExecuteRollback(ConversationExecutionData executionData, IConversation conversation, Exception ex)
        {
            // The hooks run around the conversation's Rollback. ex is null when rollback was
            // chosen because of a non-success result.
            executionData.BeforeRollbackFunction(executionData.ExecutionArguments, ex);
            conversation.Rollback();
            executionData.AfterRollbackFunction(executionData.ExecutionArguments, ex);
        }

        protected virtual IList<T> DoQueryHql<T>(IReadOnlyConversation conversation, string queryString)
        {
            try
            {
                // This is the same lock as in SaveInstance, held only while the list is fetched.
                lock (Lock)
                {
                    return InternalSession.CreateQuery(queryString).List<T>();
                }
            }
            catch (Exception ex)
            {
                HandleExceptionOnConversationAccess(conversation, ex);
                throw;
            }
        }

        protected virtual IList<T> DoQueryCriteria<T>(IReadOnlyConversation conversation, ICriteria criteria)
        {
            try
            {
                lock (Lock)
                {
                    return criteria.List<T>();
                }
            }
            catch (Exception ex)
            {
                HandleExceptionOnConversationAccess(conversation, ex);
                throw;
            }
        }

        public virtual IPersister GetPersister()
        {
            if (ExtensionRegistry == null)
            {
                Log.Debug("ExtensionRegistry missing. Persister could not be resolved");
                return null;
            }

            ICollection<IPersister> persisters = new ExtensionAccessor("ixvivex.persistence.persisterPoint", ExtensionRegistry)
                .GetExtensionImplementations<IPersister>()
                .Where(p => p.CanPersist(this))
                .ToList();

            IPersister persister;
            try
            {
                // No match yields null, and the store then manages transactions itself. More than
                // one match makes SingleOrDefault throw, which is reported as a configuration
                // error with the count.
                persister = persisters.SingleOrDefault();
            }
            catch (InvalidOperationException)
            {
                throw new PlatformConfigurationException(
                    string.Format("Got unexpected number of IPersister extensions. Expected: 1, got: {0}", persisters.Count));
            }

            Log.DebugFormat("Internal persister: {0}", persister == null ? "No Persister configured" : persister.ToString());
            return persister;
        }

        public virtual ICriteria CreateCriteria(IReadOnlyConversation conversation, Type type)
        {
            try
            {
                EnsureDatabaseSchemaIsUpToDate();
                var criteria = InternalSession.CreateCriteria(type);
                Trace.Assert(criteria != null, "Got null from internal session instead of criteria.");
                return criteria;
            }
            catch (Exception ex)
            {
                HandleExceptionOnConversationAccess(conversation, ex);
                throw;
            }
        }

        public ICriteria CreateCriteria(Type type)
        {
            CheckForActiveConversation();
            return CreateCriteria(null, type);
        }

        public ICriteria CreateCriteria<T>()
        {
            CheckForActiveConversation();
            return CreateCriteria<T>(null);
        }

        public ICriteria CreateCriteria<T>(IReadOnlyConversation conversation)
        {
            return CreateCriteria(conversation, typeof(T));
        }

        public IDatabaseInfo GetCurrentDatabaseInfo()
        {
            // An in-memory database always reports the product's own name and version, so the
            // schema check passes for it. This takes precedence even over frozen info.
            if (InternalSession.Connection.ConnectionString.Contains(":memory:"))
            {
                return new DatabaseInfo(Product.Name,
                    new DatabaseSchemaVersion(Product.Version.Major, Product.Version.Minor, Product.Version.ThirdPart));
            }
            // Once FreezeDatabaseInfo has run, this snapshot is returned instead of reading the
            // database, and ChangeDatabaseInfo is refused.
            if (m_FrozenDatabaseInfo != null)
            {
                return m_FrozenDatabaseInfo;
            }
            return new DatabaseInfoReader().Read(InternalSession.Connection);
        }

        /// <summary>
        /// This scope suppresses the schema check until it is disposed, then restores the earlier
        /// flag. If the check had not run before the scope, it runs on the next access afterwards,
        /// against the possibly updated schema. Nested scopes must be disposed in reverse order, or
        /// the outer one restores the wrong value.
        /// </summary>
        private sealed class DisableDatabaseVersionCheckImp : IDisposable
        {
            private readonly NHibernateStore m_Store;
            private readonly bool m_WasChecked;
            private bool m_DisposedValue;

            public DisableDatabaseVersionCheckImp(NHibernateStore store)
            {
                m_Store = store;
                m_WasChecked = store.m_DatabaseSchemaVersionHasBeenChecked;
                store.m_DatabaseSchemaVersionHasBeenChecked = true;
            }

            public void Dispose()
            {
                Dispose(true);
            }

            private void Dispose(bool disposing)
            {
                if (!m_DisposedValue)
                {
                    if (disposing)
                    {
                        m_Store.m_DatabaseSchemaVersionHasBeenChecked = m_WasChecked;
                    }
                    // Repeated Dispose calls restore the flag only once.
                    m_DisposedValue = true;
                }
            }
        }
    }
}
