/*
 * Manages the set of open NHibernate stores: it loads store configurations from the persistence
 * preferences, builds each store through a registered store provider, locks and validates it, and
 * keeps it in the open list until it is removed or the service stops. Store providers come from
 * the extension registry and from AddStoreProvider. Store configurations come from the
 * preference-backed PersistenceSettings. The first access through any public member runs
 * EnsureInitialized, which loads providers and then rebuilds the configured stores. Adding and
 * removing a store keeps the open list, the file locks, the extension cache and the saved settings
 * in step.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Ixvivex.Core.Utilities;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.IO;
using Ixvivex.Core.Runtime.Preference;
using Ixvivex.DomainModel;
using Ixvivex.DomainModel.MessageBus;
using Ixvivex.Persistence.Configuration;
using Ixvivex.Persistence.Internal.Resources;

using NHibernate.Cfg;

namespace Ixvivex.Persistence.Internal
{
    [Service(typeof(IPersistenceService), typeof(PersistenceService), "ixvivex.persistence.persistenceService", "ixvivex.persistence.internal", Name = "Ixvivex Persistence Service")]
    [LabelDecorator("persistenceService.labeler", IconId="defaulticons.service.png")]
    public class PersistenceService : Service, IPersistenceService
    {
        #region Private fields

        /// <summary>
        /// Per-store tag lists; a store's entry is dropped when that store is removed.
        /// </summary>
        private readonly IDictionary<INHibernateStore, IList<String>> m_AssignedTags = new Dictionary<INHibernateStore, IList<string>>();
        /// <summary>
        /// Set at the start of EnsureInitialized, so calls made during initialization do not start
        /// it again.
        /// </summary>
        private bool m_Initialized;

        /// <summary>
        /// Maps an extension id to the store GetConfiguredStore returned for it; RemoveStore drops
        /// every entry that points at the removed store.
        /// </summary>
        private readonly IDictionary<string, INHibernateStore> m_ExtensionIdToStoreCache = new Dictionary<String, INHibernateStore>();
        private readonly List<INHibernateStoreProvider> m_StoreProviders = new List<INHibernateStoreProvider>();
        private readonly List<INHibernateStore> m_Stores = new List<INHibernateStore>();
        private readonly IStatusService m_StatusService;
        /// <summary>
        /// Assigned as a side effect of GetPersistenceSettings and saved after startup loading and
        /// on stop.
        /// </summary>
        private IPreferenceStore m_PreferenceStore;
        private ILockFileHelper m_LockFileHelper;

        #endregion

        /// <summary>
        /// Read only through the Settings property, which fills it on first use.
        /// </summary>
        private PersistenceSettings m_LazySettings;

        public PersistenceService(
            IPreferenceService preferenceService, 
            IStatusService statusService,
            IDomainModelService domainModelService,
            IExtendingPropertyService extendingPropertyService)
        {
            PreferenceService = preferenceService;
            m_StatusService = statusService;
            DomainModelService = domainModelService;
            ExtendingPropertyService = extendingPropertyService;
        }
 
        #region Optional Dependencies

 
        [OptionalDependency]
        public IExtensionRegistry ExtensionRegistry { get; set; }

        [OptionalDependency]
        public IObjectBuilderService ObjectBuilderService { get; set; }

        private IPreferenceService PreferenceService { get; set; }

        private IDomainModelService DomainModelService { get; }

        public IExtendingPropertyService ExtendingPropertyService { get; set; }

        #endregion

        #region Startup

        protected override void StartCore()
        {
            base.StartCore();

            // Registers the StoreCreated event with the domain model service; StopCore passes
            // false with the same event to undo this.
            DomainModelService.RegisterDomainModelStoreChanged(ref StoreCreated, true);
        }

        protected override void StopCore()
        {
            // Each open store is unlocked and disposed, and the preferences are saved, before the
            // list is cleared and the event is unregistered.
            base.StopCore();

            //  dispose repositories
            DisposeRepositories();

            // The preference store exists only if the settings were loaded.
            if (m_PreferenceStore != null)
            {
                m_PreferenceStore.Save();
            }

            //  clear cache
            m_Stores.Clear();

            DomainModelService.RegisterDomainModelStoreChanged(ref StoreCreated, false);
        }

        private void DisposeRepositories()
        {
            // Each store's configuration file lock is released before the store is disposed.
            foreach (INHibernateStore r in Stores)
            {
                if (Log.IsDebugEnabled)
                {
                    Log.DebugFormat("Disposing Store {0}", r.ToString());
                }
                LockFileHelper.UnLockFile(r.Configuration);
                r.Dispose();
            }
        }

        #endregion

        #region Store providers

        /// <summary>
        /// Creates a default LockFileHelper on first read unless one was set; the same instance is
        /// used for both locking and unlocking.
        /// </summary>
        public ILockFileHelper LockFileHelper
        {
            get
            {
                if (m_LockFileHelper == null)
                {
                    m_LockFileHelper = new LockFileHelper();
                }

                return m_LockFileHelper;
            }
            set
            {
                m_LockFileHelper = value;
            }
        }

        [HierarchyDecoratorCategory("Store Providers", "store.providers")]
        public ICollection<INHibernateStoreProvider> StoreProviders                {
            get {
                                                // Initialization is triggered here because
                                                // BuildStore and IsStoreConfigurationValid enumerate
                                                // providers through this property.
                                                EnsureInitialized();
                                       return m_StoreProviders.AsReadOnly();}
        }

                                /// <summary>
                                /// Silently ignores a provider that duplicates an existing Id or
                                /// Implementation.
                                /// </summary>
                                public void AddStoreProvider(INHibernateStoreProvider provider)
        {
            EnsureInitialized();
                       InnerAddStoreProvider(provider);
                                }

  
        /// <summary>
        /// Rejects a provider if any registered one has the same Id or the same Implementation; for
        /// example, providers "a"/"T1" and "b"/"T1" collide on Implementation, so only the first is
        /// kept.
        /// </summary>
        private void InnerAddStoreProvider(INHibernateStoreProvider provider)
        {
            var sameId = false;
            var sameImplementation = false;

            foreach (INHibernateStoreProvider p in m_StoreProviders)
            {
                if(p.Id == provider.Id)
                {
                    sameId = true;
                }
                if(p.Implementation == provider.Implementation)
                {
                    sameImplementation = true;
                }                 
            }

            //  skip providers which are already contained
            if (sameId || sameImplementation)
            {
                return;
            }
            
            m_StoreProviders.Add(provider);
        }

        public void RemoveStoreProvider(INHibernateStoreProvider provider)
        {
            EnsureInitialized();

            // Removal compares by reference or by the provider's equality; an unknown provider
            // throws ArgumentException.
            if (!m_StoreProviders.Remove(provider))
            {
                throw new ArgumentException("provider");
            }
        }

        /// <summary>
        /// Providers are loaded before stores because building a store looks up its provider by Id.
        /// </summary>
        private void EnsureInitialized()
        {
            if (m_Initialized)
            {
                return;
            }

            m_Initialized = true;

            if (ExtensionRegistry != null)
            {
                InitializeStoreProviderContributions();
            }

            InitializeRepositoriesFromPreferences();
        }

        private void InitializeStoreProviderContributions()
        {
            if (ExtensionRegistry == null)
            {
                return;
            }

            foreach (IExtension ext in ExtensionRegistry.GetExtensions("ixvivex.persistence.nhibernateStoreProviderPoint"))
            {
                foreach (NHibernateStoreProviderConfiguration pc in ext.BuildConfigurationsFromXml<NHibernateStoreProviderConfiguration>())
                {
                    // A contribution without an Id or Implementation stops the whole load with a
                    // PlatformConfigurationException naming the extension.
                    if (string.IsNullOrEmpty(pc.Id) || string.IsNullOrEmpty(pc.Implementation))
                    {
                        throw new PlatformConfigurationException(
                            string.Format(Messages.InitializeStoreProviderContributionsFoundInvalid, ext.Id));
                    }
                    InnerAddStoreProvider(pc);
                }
            }
        }

        #endregion
        
        #region NHibernate Store building

        /// <summary>
        /// Uses the first provider whose Id equals the configuration's StoreProvider. With no match
        /// it returns false, and store and message stay null.
        /// </summary>
        private bool BuildStore(NHibernateStoreConfiguration settings, out INHibernateStore store, out string message)
        {
                                   bool success = false;
            store = null;
            message = null;

            foreach (var p in StoreProviders)
                                           
            {
                if(p.Id == settings.StoreProvider)
                {
                    success = BuildNewStore(p, settings, out store, out message);
                    break;
                }
            }
            return success;
        }

        private void HandleError(String errorMessage)
        {
            m_StatusService.HandleStatus(Status.CreateOperationFailed(errorMessage));
        }

        /// <summary>
        /// Initializes and builds the project repositories from the settings.
        /// </summary>
        private void InitializeRepositoriesFromPreferences()
        {
            // Iterates a copy so failing configurations can be removed from the live list during
            // the loop.
            foreach (var settings in new List<NHibernateStoreConfiguration>(Settings.Databases))
            {
                try
                {
                    // Only "Project" configurations are rebuilt at startup; every other kind is
                    // dropped from the saved settings.
                    if (!IsDefaultDatabaseKind(settings))
                    {
                        Settings.Databases.Remove(settings);
                        continue;
                    }
                    if (!IsStoreConfigurationValid(settings))
                    {
                        Settings.Databases.Remove(settings);
                        continue;
                    }
                    INHibernateStore store;
                    string message;
                    // A configuration whose store fails to build or validate is removed so it is
                    // not retried on the next start.
                    if (!BuildStore(settings, out store, out message))
                    {
                        Settings.Databases.Remove(settings);
                    }
                }
                catch (FileLockException ex)
                {
                    Settings.Databases.Remove(settings);
                    HandleError(ex.Message);
                }
                catch (Exception e)
                {
                    Settings.Databases.Remove(settings);
                    HandleError("An error occurred on building configured repositories (e.g. databases). Exception: " + e.Message + ", " + e.StackTrace);
                }
            }
            // Persists the pruned configuration list; m_PreferenceStore was set when Settings was
            // first read inside the loop.
            m_PreferenceStore.Save();
        }

        private bool IsDefaultDatabaseKind(NHibernateStoreConfiguration databaseConfiguration)
        {
            return databaseConfiguration.DatabaseKind == "Project";
        }

        /// <summary>
        /// Builds a store instance only to ask it whether the configuration is valid; that instance
        /// is not added or configured. Returns false when no provider has the configured Id.
        /// </summary>
        private bool IsStoreConfigurationValid(NHibernateStoreConfiguration configuration)
        {
            foreach (var p in StoreProviders)
            {
                if (p.Id == configuration.StoreProvider)
                {
                    return BuildStoreImplementation(p).IsConfigurationValid(configuration);
                }
            }
            return false;
        }


        #endregion

        private PersistenceSettings Settings
        {
            get
            {
                if (m_LazySettings == null)
                {
                    // Caches the loaded settings so later reads return the same instance.
                    return m_LazySettings = GetPersistenceSettings();
                }
                return m_LazySettings;
            }
        }

        private PersistenceSettings GetPersistenceSettings()
        {
            if (m_LazySettings == null)
            {
                // Reads the "ixvivex.persistence.preferences" store and also assigns
                // m_PreferenceStore. A missing store or inner preferences of another type throws
                // InvalidOperationException.
                if(PreferenceService.TryGetStore("ixvivex.persistence.preferences", out m_PreferenceStore))
                {
                    object innerPreferences = m_PreferenceStore.GetInnerPreferences();
                    if (innerPreferences is PersistenceSettings)
                    {
                        return innerPreferences as PersistenceSettings;
                    }
                    throw new InvalidOperationException(Messages.GetPersistenceSettingsUnexpectedType);
                }
                throw new InvalidOperationException(Resources.Messages.GetPersistenceSettingsNoPreference);
            }
            return m_LazySettings;
        }

        #region Repositories

        [HierarchyDecoratorCategory("Repositories", "repositories")]
        public ICollection<INHibernateStore> Stores
        {
            get
            {
                EnsureInitialized();
                return m_Stores.AsReadOnly();
            }
        }

        /// <summary>
        /// Discards the built store and the message and only reports success.
        /// </summary>
        public bool TryAddStore(NHibernateStoreConfiguration configuration)
        {
            EnsureInitialized();
            INHibernateStore store;
            string message;
            return TryAddStore(configuration, out store, out message);
        }

        public bool TryAddStore(NHibernateStoreConfiguration configuration, out INHibernateStore store, out string message)
        {
            EnsureInitialized();
            // The configuration is added to the settings before building; if the store is later
            // rejected, RemoveStore removes it again.
            Settings.Databases.Add(configuration);
            return BuildStore(configuration, out store, out message);
        }

        /// <summary>
        /// Rejects a store already in the list with ArgumentException. For a "Project" store,
        /// failing to lock its configuration file throws FileLockException before anything is
        /// added.
        /// </summary>
        public bool TryAddStore(INHibernateStore store, out string message)
        {
                                                      EnsureInitialized();

                                              if (Stores.Contains(store))
            {
                throw new ArgumentException("Already contains this store.", nameof(store));
            }
            if (IsDefaultDatabaseKind(store.Configuration))
            {
                if (!LockFileHelper.TryLockFile(store.Configuration))
                {
                    throw new FileLockException(
                        string.Format(Messages.AddStoreCanNotOpenStore, store.Name));
                }
            }

            // The store is in the list and StoreCreated has fired with Opened before validation
            // runs. A validator failure or exception therefore goes through RemoveStore, which
            // unlocks, disposes and drops the configuration.
            m_Stores.Add(store);
            OnStoreChanged(store, DomainModelStoreEventType.Opened);

            try
            {
                if (!ValidateStoreByExtensions(store, out message))
                {
                    RemoveStore(store);
                    return false;
                }
            }
            catch (Exception)
            {
                RemoveStore(store);
                throw;
            }

            // Reached only after validation passes; the database info is frozen before the message
            // bus announces the store.
            store.FreezeDatabaseInfo();
            NotifyMessageBus(store);

            return true;
        }

        /// <summary>
        /// Without an extension registry every store is accepted. Validators run in OrderIndex
        /// order, and the first one that fails returns its message. An exception from any validator
        /// is logged and turned into a generic invalid-file message.
        /// </summary>
        private bool ValidateStoreByExtensions(INHibernateStore store, out string message)
        {
            if (ExtensionRegistry == null)
            {
                message = null;
                return true;
            }

            try
            {
                foreach (IStoreValidator sv in GetSortedStoreValidators())
                {
                    if (!sv.Validate(store, out message))
                    {
                        return false;
                    }
                }
                message = null;
                return true;
            }
            catch (Exception ex)
            {
                Log.Error("Error validating store: ", ex);
                message = string.Format(Messages.InvalidDatabaseFile);
                return false;
            }
        }

        private IEnumerable<IStoreValidator> GetSortedStoreValidators()
        {
            var validators = new List<IStoreValidator>();

            foreach (IExtension validatorPointExtension in ExtensionRegistry.GetExtensions("ixvivex.persistence.persistenceService.storeValidationPoint"))
            {
                if (validatorPointExtension.HasImplementation)
                {
                    // Extensions without an implementation contribute no validator.
                    validators.Add(validatorPointExtension.BuildTransient<IStoreValidator>());
                }
            }

            validators.Sort(StoreValidatorComparison);

            return validators;
        }

        /// <summary>
        /// Orders by ascending OrderIndex with nulls last; validators with OrderIndex 2, null and 1
        /// run as 1, 2 and then the null entry.
        /// </summary>
        private static int StoreValidatorComparison(IStoreValidator a, IStoreValidator b)
        {
            if (a == null && b == null)
                return 0;

            if (a == null)
                return 1;

            if (b == null)
                return -1;

            return a.OrderIndex.CompareTo(b.OrderIndex);
        }

        private static void NotifyMessageBus(IDomainModelStore store)
        {
            if (store.MessageBus != null)
            {
                store.MessageBus.RaiseDomainModelStoreChanged(DomainModelStoreEventType.Opened, store);
            }
        }

        /// <summary>
        /// Raises the closing event first, then throws PlatformRuntimeException if the store was
        /// not in the list. Otherwise it releases the lock and clears tags, cache entries and the
        /// saved configuration, then raises the closed event and disposes the store.
        /// </summary>
        public void RemoveStore(INHibernateStore store)
        {
                                                                           EnsureInitialized();

                                           store.RaiseClosingEvent();
                                              if (!m_Stores.Remove(store))
                                 {
                throw new PlatformRuntimeException(string.Format(Resources.Messages.RemoveStoreFailed, store));
            }

            if (store.Configuration != null)
            {
                LockFileHelper.UnLockFile(store.Configuration);
            }

            if (m_AssignedTags.ContainsKey(store))
            {
                m_AssignedTags.Remove(store);
            }

            // Keys are collected first because the dictionary cannot be changed while it is
            // enumerated.
            var keysToRemove = new List<String>();
            foreach (var q in m_ExtensionIdToStoreCache)
            {
                if (q.Value == store)
                {
                    keysToRemove.Add(q.Key);
                }
            }

            foreach (var k in keysToRemove)
            {
                m_ExtensionIdToStoreCache.Remove(k);
            }

            RemoveStoreFromSettings(store);

            store.RaiseClosedEvent();

            store.Dispose();
        }

        /// <summary>
        /// Rebuilds the list without entries whose Id matches the store's configuration Id.
        /// Assigning Databases raises PropertyChanged on the settings.
        /// </summary>
        private void RemoveStoreFromSettings(INHibernateStore store)
        {
            PersistenceSettings settings = GetPersistenceSettings();
            IList<NHibernateStoreConfiguration> databases = new List<NHibernateStoreConfiguration>();
            foreach (NHibernateStoreConfiguration db in settings.Databases)
            {
                NHibernateStoreConfiguration storeConfiguration = store.Configuration;
                if (storeConfiguration != null && (db.Id != storeConfiguration.Id))
                {
                    databases.Add(db);
                }
            }
            settings.Databases = databases;
        }

        public bool ContainsStore(INHibernateStore store)
        {
            EnsureInitialized();
                                  return Stores.Contains(store);
        }

        /// <summary>
        /// Creates the store from the provider's type and applies the configuration. It then
        /// injects services, delete rules, the domain message bus and domain repositories before
        /// TryAddStore locks, validates and opens it. On success the new store is returned through
        /// store; on rejection it has already been removed and disposed.
        /// </summary>
        public bool BuildNewStore(INHibernateStoreProvider provider, NHibernateStoreConfiguration configuration, out INHibernateStore store, out string message)
        {
                                                             EnsureInitialized();
            store = BuildStoreImplementation(provider);
            store.Configure(configuration);
            store.ExtendingPropertyService = ExtendingPropertyService;
            store.ObjectBuilderService = ObjectBuilderService;
            store.ExtensionRegistry = ExtensionRegistry;
            AttachDeleteRulesToStore(store);

            if (DomainModelService != null)
            {
                store.MessageBus = DomainModelService.MessageBus;
            }

            AttachDomainRepositoriesToStore(store);
            return TryAddStore(store, out message);
        }

        private INHibernateStore BuildStoreImplementation(INHibernateStoreProvider provider)
        {
           // Resolves the provider's Implementation as a type name and has the object builder
           // create a new instance.
           var type = Type.GetType(provider.Implementation);

           return ObjectBuilderService.BuildTransient<INHibernateStore>(type);
        }

        /// <summary>
        /// Adds one domain repository for each storePoint extension that has an implementation;
        /// without a registry only a warning is logged.
        /// </summary>
        private void AttachDomainRepositoriesToStore(INHibernateStore store)
        {
            if (ExtensionRegistry == null)
            {
                if (Log != null && Log.IsWarnEnabled)
                {
                    Log.Warn("Cannot get configures rules. No extension registry available.");
                }
                return;
            }

            foreach (IExtension er in ExtensionRegistry.GetExtensions("ixvivex.persistence.persistenceService.storePoint"))
            {
                if (er.HasImplementation)
                {
                    store.AddDomainRepository(er.BuildTransient<IDomainRepository>());
                }
            }
        }

        private void AttachDeleteRulesToStore(INHibernateStore store)
        {
            if (ExtensionRegistry == null)
            {
                if (Log != null && Log.IsWarnEnabled)
                {
                    Log.Warn("Cannot get configures rules. No extension registry available.");
                }
                return;
            }

            foreach (IExtension er in ExtensionRegistry.GetExtensions("ixvivex.persistence.persistenceService.deleteRulePoint"))
            {
                // An extension with an implementation contributes exactly one rule, and its XML
                // configuration is not read.
                if (er.HasImplementation)
                {
                    store.AddDeleteRule(er.BuildTransient<IDeleteRule>());
                    continue;
                }
                // Otherwise each DeleteRuleConfiguration builds a rule from its Implementation,
                // but only when an object builder is available.
                if (er.HasConfiguration && ObjectBuilderService != null)
                {
                    foreach (var dr in er.BuildConfigurationsFromXml<DeleteRuleConfiguration>())
                    {
                        store.AddDeleteRule(ObjectBuilderService.BuildTransient<IDeleteRule>(dr.Implementation));
                    }
                }
            }
        }

        #endregion

        #region IRepositoryService Members

        /// <summary>
        /// Gets a repository from the extension cache .
        /// </summary>
        /// <param name="extensionId">The extension id.</param>
        /// <returns>The repository associated with extension id
        ///  or null if there is not one.</returns>
        /// <returns>The <see cref="INHibernateStore"/> or null if no store from this extension is active.</returns>
        private INHibernateStore GetStoreFromCache(string extensionId)
        {
            INHibernateStore store;
            m_ExtensionIdToStoreCache.TryGetValue(extensionId, out store);

            return store;
        }

        /// <summary>
        /// Adds a store to the cache.
        /// </summary>
        /// <param name="extensionId">The extensionId.</param>
        /// <param name="store">The repository.</param>
        /// <returns>The added store.</returns>
        private INHibernateStore AddStoreToCache(string extensionId, INHibernateStore store)
        {
            m_ExtensionIdToStoreCache[extensionId] = store;
            return store;
        }

        /// <summary>
        /// Appends each RequiredMappings entry of the extension's consumer configurations, skipping
        /// names already in the collection.
        /// </summary>
        private static void FilterAssembliesFromConfig(IExtension ext, ICollection<string> assemblies)
        {
            foreach (NHibernateStoreConsumerConfiguration cc in ext.BuildConfigurationsFromXml<NHibernateStoreConsumerConfiguration>())
            {
                foreach (string assembly in cc.RequiredMappings)
                {
                    if (!assemblies.Contains(assembly ))
                    {
                        assemblies.Add(assembly );
                    }
                }
            }
        }

        /// <summary>
        /// Returns the cached store for the extension if there is one. Otherwise the extension must
        /// exist in the registry, and exactly one store must be open: none throws
        /// InvalidOperationException, and more than one throws NotImplementedException. That single
        /// store is cached under the extension id and returned.
        /// </summary>
        public INHibernateStore GetConfiguredStore(string extensionId)
        {
            if (extensionId == null)
            {
                throw new ArgumentException("The extension id must not be null");
            }
            EnsureInitialized();
            // A null id is rejected before the cache lookup because Dictionary lookups throw on
            // null keys.
            if (GetStoreFromCache(extensionId) != null)
            {
                return GetStoreFromCache(extensionId);
            }
            if (ExtensionRegistry == null)
            {
                throw new InvalidOperationException(Messages.GetConfiguredStoreNotSupported);
            }

            IExtension ext = ExtensionRegistry.GetExtension(extensionId);
            if (ext == null)
            {
                throw new InvalidOperationException(String.Format(Messages.GetConfiguredStoreNotFound, extensionId));
            }

            IList<String> mappingAssemblies = new List<String>();
            FilterAssembliesFromConfig(ext, mappingAssemblies);
            IList<INHibernateStore> stores = new List<INHibernateStore>(Stores);

            if (stores.Count < 1)
            {
                throw new InvalidOperationException(string.Format(Messages.GetConfiguredStoreDoesNotMatchExtension,
                                                                  extensionId));
            }

            if (stores.Count > 1)
            {
                throw new NotImplementedException("Handling of more than one store not implemented yet.");
            }
            
            return AddStoreToCache(extensionId, stores[0]);
        }

        #endregion

        #region Static Methods and Properties

        /// <summary>
        /// Raised with Opened when TryAddStore adds a store; StartCore hands this same event to the
        /// domain model service.
        /// </summary>
        public event EventHandler<DomainModelStoreChangedEventArgs> StoreCreated;

        private void OnStoreChanged(IDomainModelStore store, DomainModelStoreEventType eventType)
        {
            EnsureInitialized();
            StoreCreated.InvokeSafe(this, new DomainModelStoreChangedEventArgs(eventType, store));
        }

        #endregion

    }
}
