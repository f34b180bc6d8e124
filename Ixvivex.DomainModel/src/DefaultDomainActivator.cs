using System.ComponentModel;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Utilities;
using Ixvivex.Core.Utilities.Converter;
using System;
using System.Collections.Generic;
using System.Globalization;
using Ixvivex.DomainModel.MessageBus;
using System.Diagnostics;
using Ixvivex.DomainModel.Resources;

namespace Ixvivex.DomainModel
{
    /// <summary>
    /// Provides default implementation of IDomainActivator.
    /// </summary>
    [TypeConverter(typeof (ExpandableObjectConverter))]
    public class DefaultDomainActivator : IDomainActivator, IMessageBusAware, IDomainModelStoreAware, IPersistorActivator
    {
        #region Instance Fields

        /// <summary>
        /// Created lazily by the InstancePreparer getter when no preparer has been assigned.
        /// </summary>
        private IDomainInstancePreparer m_InstancePreparer;
        private IMessageBus m_MessageBus;
        private IObjectBuilderService m_ObjectBuilderService;
        private IDictionary<String, IDomainTypeConfiguration> m_DomainTypesViaId;
        private IDictionary<String, IDomainInstanceFactoryConfiguration> m_DomainInstanceFactories;
        private IDictionary<String, IDomainInstanceBuilderConfiguration> m_DomainInstanceBuilders;

        /// <summary>
        /// Maps a factory interface type to its configuration id, so Type.GetType runs only on the
        /// first lookup.
        /// </summary>
        private readonly ObjectCache<Type, String> m_DomainFactoryIdLookupCache = new ObjectCache<Type, String>();
        private readonly ObjectCache<String, IDomainInstanceBuilder> m_DomainInstanceBuilderCache = new ObjectCache<String, IDomainInstanceBuilder>();
        /// <summary>
        /// Filled lazily while factories are probed; it holds only the first factory found for each
        /// domain type.
        /// </summary>
        private readonly IDictionary<Type, IDomainInstanceFactory> m_DomainInstanceFactoriesPerInstanceType = new Dictionary<Type, IDomainInstanceFactory>();

        private readonly ObjectCache<String, IDomainInstanceFactory>
            m_DomainInstanceFactoryCache = new ObjectCache<String, IDomainInstanceFactory>();

        /// <summary>
        /// Shared by interface and class lookups, since both kinds of Type use it as a key.
        /// </summary>
        private readonly ObjectCache<Type, String> m_DomainTypeIdLookupCache = new ObjectCache<Type, String>();

        private readonly IDictionary<String, Type> m_DomainTypeLookupCache = new Dictionary<String, Type>();
        /// <summary>
        /// Factory ids whose construction threw MissingMethodException; they are skipped from then
        /// on.
        /// </summary>
        private readonly List<String> m_FailedInitializations = new List<String>();

        #endregion

        #region Static Fields

        /// <summary>
        /// One shared empty argument list, so the factory's CreateInstanceWithDefaults path is
        /// chosen.
        /// </summary>
        private static readonly Object[] EmptyArray = new Object[0];

        #endregion

        #region Instance Properties

        /// <summary>
        /// Gets or sets the IDomainModelStore.
        /// </summary>
        /// <value>The IDomainModelStore.</value>
        [ReadOnly(true)]
        [TypeConverter(typeof (NullAwareStringConverter))]
        public IDomainModelStore DomainModelStore { get; set; }

        /// <summary>
        /// Gets or sets a flag wether or not to call PublishNotifyItemAdded() on the assigned MessageBus
        /// </summary>
        public bool NotifyMessageBus { get; set; } = true;

        /// <summary>
        /// Gets or sets the IDomainInstancePreparer.
        /// </summary>
        [ReadOnly(true)]
        [TypeConverter(typeof (NullAwareStringConverter))]
        public IDomainInstancePreparer InstancePreparer
        {
            get
            {
                // DomainModelStore must be set before the first read; otherwise the assertion
                // fails and the preparer is built with a null store.
                if (m_InstancePreparer == null)
                {
                    var preparer = new DomainInstancePreparer();
                    Trace.Assert(DomainModelStore != null, "DomainModelStore is null. Cannot configure instance preparer.");
                    preparer.DomainModelStore = DomainModelStore;
                    m_InstancePreparer = preparer;
                }

                return m_InstancePreparer;
            }
            set { m_InstancePreparer = value; }
        }

        #endregion

        #region Interface Methods

        /// <summary>
        /// Creates a new instance of a specific type of business instance.
        /// </summary>
        /// <typeparam name="TInstance">The type of the business instance to be created.</typeparam>
        /// <returns>A new instance of the type requested.</returns>
        public TInstance CreateInstance<TInstance>()
        {
            return CreateInstance<TInstance>(EmptyArray);
        }

        /// <summary>
        /// Creates a new instance of a specific type of business instance.
        /// </summary>
        /// <typeparam name="TInstance">The type of the business instance to be created.</typeparam>
        /// <param name="args">A list of parameters required for the creation.</param>
        /// <returns>A new instance of the type requested.</returns>
        public TInstance CreateInstance<TInstance>(params Object[] args)
        {
            return (TInstance) CreateInstance(typeof (TInstance), args);
        }

        /// <summary>
        /// Creates a new instance of a specific type of business instance.
        /// </summary>
        /// <param name="type">The type of the business instance to be created.</param>
        /// <returns>A new instance of the type requested.</returns>
        public Object CreateInstance(Type type)
        {
            return CreateInstance(type, EmptyArray);
        }

        /// <summary>
        /// Creates a new instance of a specific type of business instance.
        /// </summary>
        /// <param name="type">The type of the business instance to be created.
        /// This must be one of the interfaces specified within the business
        /// instance or the class of the business instance.</param>
        /// <param name="args">A list of parameters required for the creation.</param>
        /// <returns>A new instance of the type requested.</returns>
        public Object CreateInstance(Type type, params Object[] args)
        {
            // Interfaces are matched on the configured Interface name, classes on the
            // Implementation name.
            String id = type.IsInterface ? LookupIdForInterface(type) : LookupIdForClass(type);

            return CreateInstance(id, args);
        }

        /// <summary>
        /// Creates a new instance of a specific type of business instance.
        /// </summary>
        /// <param name="id">The id of the instance to be created.</param>
        /// <returns>A new instance of the type requested.</returns>
        public Object CreateInstance(String id)
        {
            return CreateInstance(id, EmptyArray);
        }

        /// <summary>
        /// Creates a new instance of a specific type of business instance.
        /// </summary>
        /// <param name="id">The id of the instance to be created.</param>
        /// <param name="args">A list of parameters required for the creation.</param>
        /// <returns>A new instance of the type requested.</returns>
        public Object CreateInstance(String id, params Object[] args)
        {
            // Order: build, prepare, announce on the bus, then the after-preparation hook, so
            // listeners see a prepared instance.
            Object instance = CreateInstanceFromId<Object>(id, args);

            PrepareDomainInstance(instance);

            DoNotifyMessageBus(instance);

            AfterPrepareDomainInstance(instance);

            return instance;
        }

        /// <summary>
        /// Creates a new instance of a specific type of business instance and calls the delegate after the creation.
        /// </summary>
        /// <typeparam name="TInstance">The type of the business instance to be created.</typeparam>
        /// <param name="setupDelegate">The DomainInstanceSetupDelegate to call for setting up the new instance.</param>
        /// <returns>A new instance of the type requested.</returns>
        public TInstance CreateAndSetupInstance<TInstance>(DomainInstanceSetupDelegate<TInstance> setupDelegate)
        {
            return CreateAndSetupInstance(setupDelegate, EmptyArray);
        }

        /// <summary>
        /// Creates a new instance of a specific type of business instance.
        /// </summary>
        /// <typeparam name="TInstance">The basic type of the business instance to be created.</typeparam>
        /// <param name="args">A list of parameters required for the creation.</param>
        /// <param name="setupDelegate">The DomainInstanceSetupDelegate to call for setting up the new instance.</param>
        /// <returns>A new instance of the type requested.</returns>
        public TInstance CreateAndSetupInstance<TInstance>(DomainInstanceSetupDelegate<TInstance> setupDelegate, params Object[] args)
        {
            DomainInstanceSetupDelegate<Object> untypedSetupDelegate = instance =>
                {
                    if (setupDelegate != null)
                    {
                        setupDelegate((TInstance) instance);
                    }
                };

            return (TInstance) CreateAndSetupInstance(typeof (TInstance), untypedSetupDelegate, args);
        }

        /// <summary>
        /// Creates a new instance of a specific type of business instance.
        /// </summary>
        /// <typeparam name="TInstance">The actual type of the business instance to be created.</typeparam>
        /// <param name="iface">The implementation or iface of the instance to be created.</param>
        /// <param name="args">A list of parameters required for the creation.</param>
        /// <param name="setupDelegate">The DomainInstanceSetupDelegate to call for setting up the new instance.</param>
        /// <returns>A new instance of the iface requested.</returns>
        public TInstance CreateAndSetupInstance<TInstance>(Type iface, DomainInstanceSetupDelegate<TInstance> setupDelegate, params Object[] args)
        {
            // Unlike the other overloads, the setup delegate runs after preparation but before the
            // bus notification, so listeners see the configured state.
            String id = iface.IsInterface ? LookupIdForInterface(iface) : LookupIdForClass(iface);

            TInstance result = CreateInstanceFromId<TInstance>(id, args);

            PrepareDomainInstance(result);

            if (setupDelegate != null)
            {
                setupDelegate(result);
            }

            DoNotifyMessageBus(result);

            AfterPrepareDomainInstance(result);

            return result;
        }

        /// <summary>
        /// Returns true if the activator can create instances identified by the id.
        /// </summary>
        /// <param name="id">The id of the domain type.</param>
        /// <returns>True if the activator can create an instance of the requested type.</returns>
        public bool CanCreateInstance(String id)
        {
            EnsureDomainTypesAreInitialized();

            return m_DomainTypesViaId.ContainsKey(id);
        }

        /// <summary>
        /// Returns true if the activator can create instances of business type represented by the interface.
        /// </summary>
        /// <param name="type">The type of the domain type. Either an interface or a class.</param>
        /// <returns>True if the activator can create an instance of the requested type.</returns>
        public bool CanCreateInstance(Type type)
        {
            EnsureDomainTypesAreInitialized();

            // Only configured interface names are matched, so a class type returns false even when
            // the id lookup would find it.
            return ContainsIdForInterface(type);
        }

        /// <summary>
        /// Adds DomainType.
        /// </summary>
        /// <param name="domainType">The DomainType that should be added by the activator.</param>
        /// <returns>The IDomainActivator to support fluent interface.</returns>
        public IDomainActivator AddDomainType(IDomainTypeConfiguration domainType)
        {
            EnsureDomainTypesAreInitialized();

            if (domainType == null)
            {
                throw new ArgumentNullException("domainType");
            }

            // All three values are needed later by Type.GetType lookups, so they are rejected
            // early.
            if (domainType.Id == null ||
                domainType.Interface == null ||
                domainType.Implementation == null)
            {
                throw new ArgumentException("None of the properties Id, Interface or Implementation of IDomainTypeConfigurationElement is allowed to be null.");
            }

            // A duplicate id is ignored silently; the first registration wins.
            if (!m_DomainTypesViaId.ContainsKey(domainType.Id))
            {
                m_DomainTypesViaId.Add(domainType.Id, domainType);
            }

            return this;
        }


        /// <summary>
        /// Try to create an instance of a business interface. 
        /// </summary>
        /// <typeparam name="TInstance">The type of the business interface to be created.</typeparam>
        /// <param name="domainInstance">The created business instance, if CanCreateInstance is true.</param>
        /// <returns>True if the instance can be created with the given parameter. If it 
        /// is not possible for any reasons this method will return false without raising an exception.</returns>
        public bool TryCreateInstance<TInstance>(out TInstance domainInstance)
        {
            // A created value that equals the default (null) is reported as failure.
            domainInstance = CanCreateInstance(typeof (TInstance)) ? CreateInstance<TInstance>() : default(TInstance);

            return !Equals(domainInstance, default(TInstance));
        }

        /// <summary>
        /// Try to create an instance from an id. 
        /// </summary>
        /// <param name="id">The id of the business instance to be created.</param>
        /// <param name="domainInstance">The created business instance, if CanCreateInstance is true.</param>
        /// <returns>True if the instance can be created with the given parameter. If it 
        /// is not possible for any reasons this method will return false without raising an exception.</returns>
        public bool TryCreateInstance(String id, out Object domainInstance)
        {
            domainInstance = CanCreateInstance(id) ? CreateInstance(id) : null;

            return !Equals(domainInstance, null);
        }

        /// <summary>
        /// Gets the instance factory.
        /// </summary>
        /// <typeparam name="TInstanceFactory">The instance factory type.</typeparam>
        /// <returns>The instance factory.</returns>
        public TInstanceFactory GetInstanceFactory<TInstanceFactory>() where TInstanceFactory : class, IDomainInstanceFactory
        {
            EnsureInstanceFactoriesAreInitialized();

            if (m_DomainFactoryIdLookupCache.ContainsKey(typeof (TInstanceFactory)))
            {
                return GetInstanceFactory(m_DomainFactoryIdLookupCache[typeof (TInstanceFactory)]) as TInstanceFactory;
            }

            foreach (IDomainInstanceFactoryConfiguration factoryConfiguration in m_DomainInstanceFactories.Values)
            {
                // Type.GetType returns null for names it cannot resolve, so such entries never
                // match.
                Type factoryInterfaceType = Type.GetType(factoryConfiguration.FactoryInterface);

                if (factoryInterfaceType == typeof (TInstanceFactory))
                {
                    m_DomainFactoryIdLookupCache[typeof (TInstanceFactory)] = factoryConfiguration.Id;

                    return GetInstanceFactory(factoryConfiguration.Id) as TInstanceFactory;
                }
            }

            throw new InvalidOperationException(String.Format(CultureInfo.InvariantCulture, Messages.GetInstanceFactoryNotRegisteredFMT, 
                typeof (TInstanceFactory).AssemblyQualifiedName));
        }

        /// <summary>
        /// Gets the instance factory.
        /// </summary>
        /// <param name="id">The id of the instance factory.</param>
        /// <returns>The instance factory.</returns>
        public IDomainInstanceFactory GetInstanceFactory(String id)
        {
            EnsureInstanceFactoriesAreInitialized();

            if (m_DomainInstanceFactoryCache.ContainsKey(id))
            {
                return m_DomainInstanceFactoryCache[id];
            }

            if (!m_DomainInstanceFactories.ContainsKey(id))
            {
                throw new ArgumentException(String.Format(CultureInfo.InvariantCulture,
                                              "No DomainInstanceFactory with id {0} registered.",
                                              id));
            }

            // NOTE: Store the result in a cache to prevent repetitive reflection operations.
            Type typeToBuild = Type.GetType(m_DomainInstanceFactories[id].FactoryImplementation);
            // Without an object builder the factory needs a public parameterless constructor; the
            // cast yields null if the type does not implement the interface.
            IDomainInstanceFactory result = ObjectBuilderService == null ?
                                                Activator.CreateInstance(typeToBuild) as IDomainInstanceFactory :
                                                ObjectBuilderService.BuildTransient<IDomainInstanceFactory>(typeToBuild);

            // The factory is wired with the bus, preparer and store before it is cached, so every
            // caller gets the same configured instance.
            result = PrepareDomainInstanceFactory(result);
            m_DomainInstanceFactoryCache[id] = result;

            return result;
        }

        /// <summary>
        /// Gets the instance builder.
        /// </summary>
        /// <typeparam name="TBuilder">The type of the builder.</typeparam>
        /// <param name="builderId">The builder id.</param>
        /// <returns>The instance builder.</returns>
        public TBuilder GetInstanceBuilder<TBuilder>(String builderId) where TBuilder : class, IDomainInstanceBuilder
        {
            EnsureInstanceBuildersAreInitialized();

            IDomainInstanceBuilder builder = GetInstanceBuilder(builderId);

            // An unregistered id throws ArgumentException inside GetInstanceBuilder, whereas a
            // type mismatch throws InvalidOperationException here.
            if(builder is TBuilder)
            {
                return (TBuilder)builder;
            }

            throw new InvalidOperationException(String.Format(CultureInfo.InvariantCulture, Messages.GetInstanceBuilderNotRegisteredFMT, 
                typeof (TBuilder).AssemblyQualifiedName, 
                builderId));
        }

        /// <summary>
        /// Gets the instance builder.
        /// </summary>
        /// <param name="id">The id of the instance builder.</param>
        /// <returns>The instance builder.</returns>
        public IDomainInstanceBuilder GetInstanceBuilder(String id)
        {
            EnsureInstanceBuildersAreInitialized();

            if (m_DomainInstanceBuilderCache.ContainsKey(id))
            {
                return m_DomainInstanceBuilderCache[id];
            }

            if (!m_DomainInstanceBuilders.ContainsKey(id))
            {
                throw new ArgumentException(String.Format(CultureInfo.InvariantCulture,
                                              "No DomainInstanceBuilder with id {0} registered.",
                                              id));
            }

            Type typeToBuild = Type.GetType(m_DomainInstanceBuilders[id].BuilderImplementation);
            IDomainInstanceBuilder result = m_ObjectBuilderService == null ?
                                                (IDomainInstanceBuilder)Activator.CreateInstance(typeToBuild) :
                                                m_ObjectBuilderService.BuildTransient<IDomainInstanceBuilder>(typeToBuild);

            // Configure is write-once on DomainInstanceBuilder, so this must run only once per
            // builder; the cache below ensures that.
            PrepareDomainInstanceBuilder(result);
            m_DomainInstanceBuilderCache[id] = result;

            return result;
        }

        /// <summary>
        /// Adds the instance factory.
        /// </summary>
        /// <param name="domainInstanceFactory">The domain instance factory.</param>
        public void AddDomainInstanceFactory(IDomainInstanceFactoryConfiguration domainInstanceFactory)
        {
            EnsureInstanceFactoriesAreInitialized();

            if(domainInstanceFactory == null)
            {
                throw new ArgumentNullException("domainInstanceFactory");
            }

            // Duplicate ids are ignored; the first registration is kept.
            if(!m_DomainInstanceFactories.ContainsKey(domainInstanceFactory.Id))
            {
                m_DomainInstanceFactories.Add(domainInstanceFactory.Id, domainInstanceFactory);
            }
        }

        /// <summary>
        /// Adds the instance builder.
        /// </summary>
        /// <param name="domainInstanceBuilder">The domain instance builder.</param>
        public void AddDomainInstanceBuilder(IDomainInstanceBuilderConfiguration domainInstanceBuilder)
        {
            EnsureInstanceBuildersAreInitialized();

            if (domainInstanceBuilder == null)
            {
                throw new ArgumentNullException("domainInstanceBuilder");
            }

            if (!m_DomainInstanceBuilders.ContainsKey(domainInstanceBuilder.Id))
            {
                m_DomainInstanceBuilders.Add(domainInstanceBuilder.Id, domainInstanceBuilder);
            }
        }

        /// <summary>
        /// Gets the set MessageBus or null.
        /// </summary>
        [ReadOnly(true)]
        [TypeConverter(typeof(NullAwareStringConverter))]
        public IMessageBus MessageBus
        {
            get { return m_MessageBus; }
            set
            {
                // Null is rejected, so once a bus is set it can't be cleared through this setter.
                if(value == null)
                {
                    throw new ArgumentNullException("value");
                }

                m_MessageBus = value;
            }
        }

        object IPersistorActivator.CreateInstance(Type type)
        {
            String id = type.IsInterface ? LookupIdForInterface(type) : LookupIdForClass(type);

            // The persistor path skips preparation, the setup hook and the bus notification; it
            // only builds the object.
            return CreateInstanceFromId<Object>(id, EmptyArray);
        }

        /// <summary>
        /// Returns wether a MessageBus is assigned to the activator.
        /// </summary>
        /// <returns>Wether or not a bessage bus is assigned.</returns>
        public bool IsMessageBusSet()
        {
            return MessageBus != null;
        }

        #endregion

        private String LookupIdForInterface(Type iface)
        {
            String result;

            if (!GetIdForInterface(iface, out result))
            {
                throw new ArgumentException("No domain type found with interface " + iface.FullName + ".");
            }

            return result;
        }

        private String LookupIdForClass(Type type)
        {
            EnsureDomainTypesAreInitialized();

            // The first match wins; later types sharing the same implementation name never get
            // this id.
            if (m_DomainTypeIdLookupCache.ContainsKey(type))
            {
                return m_DomainTypeIdLookupCache[type];
            }

            foreach (String key in m_DomainTypesViaId.Keys)
            {
                if (Type.GetType(m_DomainTypesViaId[key].Implementation) == type)
                {
                    m_DomainTypeIdLookupCache[type] = key;

                    return key;
                }
            }

            throw new ArgumentException("No domain type found with class " + type.FullName + ".");
        }

        private Boolean GetIdForInterface(Type iface, out String id)
        {
            id = null;
            EnsureDomainTypesAreInitialized();

            if (m_DomainTypeIdLookupCache.ContainsKey(iface))
            {
                id = m_DomainTypeIdLookupCache[iface];

                return true;
            }

            foreach (String key in m_DomainTypesViaId.Keys)
            {
                if (Type.GetType(m_DomainTypesViaId[key].Interface) == iface)
                {
                    m_DomainTypeIdLookupCache[iface] = key;
                    id = key;

                    return true;
                }
            }

            return false;
        }

        private Boolean ContainsIdForInterface(Type iface)
        {
            String id;

            return GetIdForInterface(iface, out id);
        }

        /// <summary>
        /// Each registry is created on first use, so these lists are empty rather than null before
        /// any registration.
        /// </summary>
        private void EnsureDomainTypesAreInitialized()
        {
            if (m_DomainTypesViaId == null)
            {
                m_DomainTypesViaId = new Dictionary<String, IDomainTypeConfiguration>();
            }
        }

        private void EnsureInstanceFactoriesAreInitialized()
        {
            if (m_DomainInstanceFactories == null)
            {
                m_DomainInstanceFactories = new Dictionary<String, IDomainInstanceFactoryConfiguration>();
            }
        }

        private void EnsureInstanceBuildersAreInitialized()
        {
            if (m_DomainInstanceBuilders == null)
            {
                m_DomainInstanceBuilders = new Dictionary<String, IDomainInstanceBuilderConfiguration>();
            }
        }

        private IDomainInstanceFactory PrepareDomainInstanceFactory(IDomainInstanceFactory factory)
        {
            factory.MessageBus = MessageBus;
            factory.InstancePreparer = InstancePreparer;
            factory.DomainModelStore = DomainModelStore;

            return factory;
        }

        private void PrepareDomainInstanceBuilder(IConfigurable<IDomainModelStore> builder)
        { 
            // The store is passed in as it is now; a builder configured while the store is null
            // keeps that null.
            builder.Configure(DomainModelStore);
        }

        private void AfterPrepareDomainInstance(object instance)
        {
            if (InstancePreparer != null)
            {
                InstancePreparer.AfterPreparation(instance);
            }
        }

        private void PrepareDomainInstance(Object instance)
        {
            if (InstancePreparer != null)
            {
                InstancePreparer.Prepare(instance);
            }
        }

        private void DoNotifyMessageBus(Object instance)
        {
            // Both a bus and the flag are needed; setting NotifyMessageBus to false mutes creation
            // events.
            if (MessageBus != null && NotifyMessageBus)
            {
                MessageBus.RaiseItemCreated(instance);
            }
        }

        private TInstance CreateInstanceFromId<TInstance>(String id, Object[] args)
        {
            EnsureDomainTypesAreInitialized();

            if (!m_DomainTypesViaId.ContainsKey(id))
            {
                throw new ArgumentException("No domain type available with id " + id + ".");
            }

            Type typeToBuild;

            // The resolved Type is cached even when it is null, so an unresolvable name stays
            // unresolved for this id.
            if (!m_DomainTypeLookupCache.TryGetValue(id, out typeToBuild))
            {
                typeToBuild = Type.GetType(m_DomainTypesViaId[id].Implementation);
                m_DomainTypeLookupCache.Add(id, typeToBuild);
            }

            IDomainInstanceFactory domainInstanceFactory;
            Object result;

            if (TryGetInstanceFactoryForInstance(typeToBuild, out domainInstanceFactory))
            {
                // An empty or null args array uses the factory defaults; otherwise the args go to
                // the factory as they are.
                result = (args == null || args.Length == 0) ? domainInstanceFactory.CreateInstanceWithDefaults() : 
                                                                domainInstanceFactory.CreateInstance(args);

                // A factory result that does not fit TInstance falls through to plain construction
                // below.
                if (result is TInstance)
                {
                    return (TInstance)result;
                }
            }

            // Arguments force Activator, because BuildTransient takes no arguments; null args also
            // reach Activator when no object builder is set.
            result = ObjectBuilderService == null || (args != null && args.Length > 0) ? Activator.CreateInstance(typeToBuild, args) : 
                                                        ObjectBuilderService.BuildTransient<Object>(typeToBuild);

            if (result is TInstance)
            {
                return (TInstance)result;
            }

            throw new InvalidOperationException(result == null ? 
                                                    String.Format(Messages.CreateInstanceFromIdInstanceNullFMT, typeof (TInstance).FullName) : 
                                                    String.Format(Messages.CreateInstanceFromIdNotCompatibleFMT, result.GetType(), typeof (TInstance).FullName));
        }

        private bool TryGetInstanceFactoryForInstance(Type typeToBuild, out IDomainInstanceFactory domainInstanceFactory)
        {
            if(typeToBuild == null)
            {
                domainInstanceFactory = null;
                
                return false;
            }

            if(m_DomainInstanceFactoriesPerInstanceType.ContainsKey(typeToBuild))
            {
                domainInstanceFactory = m_DomainInstanceFactoriesPerInstanceType[typeToBuild];

                return true;
            }

            // Each factory is built and indexed by its DomainType while searching, so later
            // lookups for any type hit the dictionary.
            foreach (var domainInstanceFactoryConfiguration in DomainInstanceFactories)
            {
                if(m_FailedInitializations.Contains(domainInstanceFactoryConfiguration.Id))
                    continue;

                try
                {
                    // Only MissingMethodException is swallowed; any other construction error
                    // reaches the caller.
                    domainInstanceFactory = GetInstanceFactory(domainInstanceFactoryConfiguration.Id);   
                
                    if(!m_DomainInstanceFactoriesPerInstanceType.ContainsKey(domainInstanceFactory.DomainType))
                    {
                        m_DomainInstanceFactoriesPerInstanceType.Add(domainInstanceFactory.DomainType, domainInstanceFactory);  
                    }

                    if(domainInstanceFactory.DomainType == typeToBuild)
                    {
                        return true;
                    }
                }
                catch (MissingMethodException)
                {
                    m_FailedInitializations.Add(domainInstanceFactoryConfiguration.Id);
                }
            }

            domainInstanceFactory = null;

            return false;
        }

        #region Instance Properties

        /// <summary>
        /// Gets or sets the IObjectBuilderService.
        /// </summary>
        /// <value>The IObjectBuilderService.</value>
        [OptionalDependency]
        [ReadOnly(true)]
        [TypeConverter(typeof (NullAwareStringConverter))]
        public IObjectBuilderService ObjectBuilderService
        {
            get { return m_ObjectBuilderService; }
            set { m_ObjectBuilderService = value; }
        }

        /// <summary>
        /// Gets the domain type collection as list.
        /// </summary>
        /// <value>The domain types.</value>
        [TypeConverter(typeof (CollectionConverter))]
        [Editor(typeof (System.ComponentModel.Design.CollectionEditor), typeof (System.Drawing.Design.UITypeEditor))]
        public IList<IDomainTypeConfiguration> DomainTypes
        {
            get
            {
                EnsureDomainTypesAreInitialized();

                // A copy is returned, so changes to the list don't change the registry; use
                // AddDomainType instead.
                return new List<IDomainTypeConfiguration>(m_DomainTypesViaId.Values);
            }
        }

        /// <summary>
        /// Gets the  DomainInstanceFactories.
        /// </summary>
        /// <value>The DomainInstanceFactories.</value>
        [TypeConverter(typeof(CollectionConverter))]
        [Editor(typeof(System.ComponentModel.Design.CollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public IList<IDomainInstanceFactoryConfiguration> DomainInstanceFactories
        {
            get
            {
                EnsureInstanceFactoriesAreInitialized();

                return new List<IDomainInstanceFactoryConfiguration>(m_DomainInstanceFactories.Values);
            }
        }

        /// <summary>
        /// Gets the DomainInstanceBuilders.
        /// </summary>
        /// <value>The DomainInstanceBuilders.</value>
        [TypeConverter(typeof(CollectionConverter))]
        [Editor(typeof(System.ComponentModel.Design.CollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public IList<IDomainInstanceBuilderConfiguration> DomainInstanceBuilders
        {
            get
            {
                EnsureInstanceBuildersAreInitialized();

                return new List<IDomainInstanceBuilderConfiguration>(m_DomainInstanceBuilders.Values);
            }
        }

        #endregion
    }
}
