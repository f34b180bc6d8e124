/*
 * Hosts one product run on the current thread. The constructor reads the product configuration and
 * command line, builds logging, and claims the per-thread instance slot. Launching applies the
 * locale, handles command-line switches, creates an IoC container from a configured adapter type,
 * registers and starts the predefined services, activates bundles, then builds and runs the
 * configured application launchable, raising an event around each stage. Dispose stops the service
 * registry, disposes the container, then disposes the instance-backed predefined services and
 * frees the thread slot. The container-forwarding members work only between container creation in
 * a launch and its disposal.
 */
using System;
using System.Globalization;
using System.Text;
using System.Threading;
using Ixvivex.Core.Runtime.Internal.Bundles;
using Ixvivex.Core.Runtime.Internal.Logging;
using Ixvivex.Core.Runtime.Internal.Preference;
using Ixvivex.Core.Runtime.IoC;
using Ixvivex.Core.Utilities;
using Ixvivex.Core.Utilities.IO;
using Console=System.Console;
using Trace=System.Diagnostics.Trace;

namespace Ixvivex.Core.Runtime.Internal
{
    /// <summary>
    /// Passed to ContainerCreated handlers with the container just built by the adapter, before any
    /// predefined service has been registered in it.
    /// </summary>
    public class PlatformContainerCreatedEventArgs
    {
        public IContainer Container
        {
            get; private set;
        }

        public PlatformContainerCreatedEventArgs(IContainer container)
        {
            Container = container;
        }
    }

    /// <summary>
    /// Raised by OnDisposed once disposal has run; it carries no data.
    /// </summary>
    public class PlatformDisposedEventArgs : EventArgs
    {
        public PlatformDisposedEventArgs() : base()
        {
        }
    }

    public class PlatformRunlevelChangedEventArgs : EventArgs
    {
        public PlatformRunlevelChangedEventArgs() : base()
        {
        }
    }

    /// <summary>
    /// Implements IContainerHost by forwarding to m_Container. It is also its own
    /// IStatusMessageProvider, and that object is registered under two container ids.
    /// </summary>
    public sealed class Platform : IPlatform, IDisposable, IContainerHost, IStatusMessageProvider
    {
        /// <summary>
        /// Built in the constructor with the debug flag. It is reconfigured from the loggers
        /// extension point once the extension registry has started. It is also registered as the
        /// "logManager" predefined instance, so DisposePredefinedServices disposes it if it is
        /// disposable.
        /// </summary>
        private readonly LogManager m_LogManager;
        /// <summary>
        /// Null until InnerLaunch creates it, and set back to null by DisposeAndUnassignContainer.
        /// Resolve, TryResolve and Contains dereference it, so they throw NullReferenceException
        /// outside that window.
        /// </summary>
        private IContainer m_Container;

        internal const string PlatformLoggerName = "Platform";

        /// <summary>
        /// Taken from the command line's debug switch and handed to the LogManager constructor.
        /// </summary>
        private readonly bool m_Debug;
        private readonly ILogProvider m_LogProvider; 

        /// <summary>
        /// ThreadStatic gives each thread its own slot. One thread can hold at most one live
        /// platform, while other threads can each hold their own.
        /// </summary>
        [ThreadStatic]
        private static Platform m_Instance;

        private readonly ILog m_Log;
        private readonly Product m_Product;
        /// <summary>
        /// Makes Dispose run its shutdown once. Auto-shutdown followed by the using block in the
        /// static Launch reaches Dispose twice, and the second call only logs.
        /// </summary>
        private bool m_IsDisposed;
        private PreferenceStoreManager m_PreferenceStoreManager;
        /// <summary>
        /// Kept so Dispose can release instance-backed services. It stays null when a launch fails
        /// before AddPredefinedServices returns.
        /// </summary>
        private PredefinedService[] m_PredefinedServices;

        /// <summary>
        /// Returns the platform owned by the calling thread, or null if that thread has none or has
        /// disposed it.
        /// </summary>
        internal static Platform Instance
        {
            get
            {
                return m_Instance;
            }
        }

        public Platform()
            :
            this(new ProductProvider())
        {
        }

        public Platform(IProductProvider productProvider)
            :
            this(productProvider, new CommandLineArguments())
        {
        }

        /// <summary>
        /// The initializer runs before the three-argument constructor body, which overwrites it
        /// with the argument. The instance actually used is therefore the caller's, or the one
        /// created by the shorter constructor overloads.
        /// </summary>
        private readonly ICommandLineArguments m_CommandLineArguments = new CommandLineArguments();

        /// <summary>
        /// Both arguments are required. Product is built first because the log manager needs its
        /// PlatformConfiguration.
        /// </summary>
        public Platform(IProductProvider productProvider, ICommandLineArguments commandLineArguments)
        {
            if (productProvider == null)
            {
                throw new ArgumentNullException("productProvider");
            }

            if (commandLineArguments == null)
            {
                throw new ArgumentNullException("commandLineArguments");
            }

            m_CommandLineArguments = commandLineArguments;

            m_Product = new Product(productProvider);
            m_Debug = m_CommandLineArguments.IsDebugDefined;
            m_LogManager = new LogManager(
                m_Debug,
                m_Product.PlatformConfiguration);
            
            m_LogProvider = new LogProvider(m_LogManager);
            m_Log = m_LogManager.DefaultRepository.GetLog(PlatformLoggerName);

            // The per-thread check runs after logging has been built. A second construction on the
            // same thread therefore still creates a LogManager before throwing.
            if (m_Instance != null)
            {
                throw new NotSupportedException("Only one platform instance per thread supported.");
            }

            // Cleared again in Dispose, which lets a later Platform be created on this thread.
            m_Instance = this;
        }

        /// <summary>
        /// Gets the platform runtime changed provider.
        /// </summary>
        /// <value>The platform runtime changed provider.</value>
        public IStatusMessageProvider StatusMessages
        {
            // Returns the platform itself. The same object is registered as
            // "runtimeChangedProvider" and as the startup-progress service.
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Gets the platform log.
        /// </summary>
        /// <value>The platform log.</value>
        public ILog Log
        {
            get
            {
                return m_Log;
            }
        }

        /// <summary>
        /// Gets the product.
        /// </summary>
        /// <value>The product.</value>
        public IProduct Product
        {
            get
            {
                return m_Product;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this platform has been disposed.
        /// </summary>
        /// <value><see langword="true"/> if disposed; otherwise <see langword="false"/>.</value>
        public bool IsDisposed
        {
            get
            {
                return m_IsDisposed;
            }
        }

        /// <summary>
        /// Requires m_Container to be set. It first registers the container, arguments and
        /// platform. It then creates the core services in dependency order: globalization, then
        /// bundles, then the extension registry, which takes the bundle service. After that it
        /// registers the whole table, and the returned array is what Dispose later walks.
        /// </summary>
        private PredefinedService[] AddPredefinedServices()
        {
            // The container registers itself twice, as IContainer and as IServiceProvider, so
            // consumers can ask for either interface.
            m_Container.Add("ixvivex.core.runtime.platformIoCContainer", m_Container, typeof(IContainer));
            m_Container.Add("ixvivex.core.runtime.parsedCommandLineArguments", m_CommandLineArguments, typeof(ICommandLineArguments));
            m_Container.Add("serviceProvider",m_Container, typeof(IServiceProvider));
            m_Container.Add("runtimeChangedProvider", this, typeof(IStatusMessageProvider));

            IFileSystem fileIO = new FileSystem();

            BundleScanner bundleScanner = new BundleScanner(Log, new BundleFactory(Log, m_Product), m_Product);

            // This proxy is the builder handed to globalization and the extension registry. The
            // later "objectBuilderService" table entry registers the ObjectBuilderService type,
            // not this instance.
            IObjectBuilderService objectBuilderService = new ObjectBuilderProxy();

            var globalizationService = new Globalization.GlobalizationService(objectBuilderService);
            // Started here, before the bundle service and extension registry are created.
            globalizationService.Start();

            CacheService cacheService =
                new CacheService(
                    m_LogProvider,
                    m_Product.PlatformConfiguration.Caching);

            BundleService bundleService = new BundleService(m_LogProvider, this, m_Product, fileIO, bundleScanner);

            // Must be started before the extension registry is constructed, because the registry
            // receives it as an argument.
            bundleService.Start();

            ExtensionRegistry extensionRegistry = new ExtensionRegistry(m_LogProvider, this, bundleService, objectBuilderService, m_Product.PlatformConfiguration.Plugins);
            extensionRegistry.Start();

            IExtensionPoint extensionPoint;
            // Only when the extension point exists. Otherwise the log manager keeps the
            // configuration it got in the constructor.
            if (extensionRegistry.TryGetExtensionPoint("ixvivex.core.runtime.loggers", out extensionPoint))
            {
                m_LogManager.ConfigureLoggers(extensionPoint);
            }

            // Entries given an instance are registered as that object. The four type-only entries
            // (site, objectBuilderService, serviceRegistry, defaultParameterManager) are
            // registered by implementation type for the container to build. The bundle service
            // appears twice, once as IBundleService and once as IBundleRegistry.
            PredefinedService[] predefinedServices = new PredefinedService[] 
            {
                new PredefinedService("ixvivex.core.runtime.product", typeof (IProduct), typeof (Product), m_Product),
                new PredefinedService("ixvivex.core.runtime.logProvider", typeof(ILogProvider), typeof (LogProvider), m_LogProvider),
                new PredefinedService("ixvivex.core.runtime.platformStartupProgress", typeof (IStatusMessageProvider), typeof (Platform), this ),
                new PredefinedService("ixvivex.core.runtime.configuration", typeof (IPlatformConfiguration), typeof (PlatformConfiguration), m_Product.PlatformConfiguration),
                new PredefinedService("ixvivex.core.runtime.configuration.Caching", typeof (IPlatformCachingConfiguration), 
                                        typeof (PlatformConfiguration.PlatformCachingConfiguration), m_Product.PlatformConfiguration.Caching),
                new PredefinedService("ixvivex.core.runtime.configuration.Plugins", typeof (IPlatformPluginsConfiguration), 
                                        typeof (PlatformConfiguration.PlatformPluginsConfiguration), m_Product.PlatformConfiguration.Plugins),
                new PredefinedService("ixvivex.core.runtime.configuration.Commands", typeof (IPlatformCommandsConfiguration), 
                                        typeof (PlatformConfiguration.PlatformCommandsConfiguration), m_Product.PlatformConfiguration.Commands),
                new PredefinedService("ixvivex.core.runtime.configuration.IoC", typeof (IPlatformIoCConfiguration),
                                        typeof (PlatformConfiguration.PlatformIoCConfiguration), m_Product.PlatformConfiguration.IoC),
                new PredefinedService("ixvivex.core.runtime.configuration.Preferences", typeof (IPlatformPreferencesConfiguration),
                                        typeof (PlatformConfiguration.PlatformPreferencesConfiguration), m_Product.PlatformConfiguration.Preferences),
                new PredefinedService("ixvivex.core.runtime.configuration.Logging", typeof (IPlatformLoggingConfiguration),
                                        typeof (PlatformConfiguration.PlatformLoggingConfiguration), m_Product.PlatformConfiguration.Logging),
                new PredefinedService("ixvivex.core.runtime.configuration.Localization", typeof (IPlatformLocalizationConfiguration),
                                        typeof (PlatformConfiguration.PlatformLocalizationConfiguration), m_Product.PlatformConfiguration.Localization ),

                new PredefinedService("ixvivex.core.runtime.fileIOService", typeof(IFileSystem), typeof (FileSystem), fileIO),
                new PredefinedService("ixvivex.core.runtime.cacheService", typeof (ICacheService), typeof (CacheService), cacheService),

                new PredefinedService("ixvivex.core.runtime.bundleService", typeof(IBundleService), typeof (BundleService), bundleService),
                new PredefinedService("ixvivex.core.runtime.bundleRegistry", typeof(IBundleRegistry), typeof (BundleService), bundleService),
                new PredefinedService("ixvivex.core.runtime.extensionRegistry", typeof(IExtensionRegistry), typeof (ExtensionRegistry), extensionRegistry),
                new PredefinedService("ixvivex.core.runtime.globalizationService", typeof(Runtime.Globalization.IGlobalizationService), typeof (Globalization.GlobalizationService), globalizationService),

                new PredefinedService("logManager", typeof(Runtime.Logging.ILogManager), m_LogManager.GetType(), m_LogManager),
                new PredefinedService("site", typeof(System.ComponentModel.ISite), typeof (ServiceProviderSite)),
                new PredefinedService("ixvivex.core.runtime.objectBuilderService", typeof(IObjectBuilderService), typeof (ObjectBuilderService)),
                    new PredefinedService("ixvivex.core.runtime.serviceRegistry", typeof(IServiceRegistry), typeof (ServiceRegistry)),
                    new PredefinedService("ixvivex.core.runtime.defaultParameterManager", typeof(Runtime.Parameterization.IParameterManager), typeof (Parameterization.ParameterManager)),
                    
                        };

            // A non-null ServiceInstance wins; otherwise the Implementation type is registered,
            // always under the Service interface and Id.
            foreach (PredefinedService service in predefinedServices)
            {
                if (service.ServiceInstance != null)
                {
                    m_Container.Add(service.Id, service.ServiceInstance, service.Service);
                }
                else
                {
                    m_Container.Add(service.Id, service.Implementation, service.Service);
                }
            }

            return predefinedServices;
        }

        #region Events

        /// <summary>
        /// Raised just before the platform changes its run level
        /// and after <see cref="Initializing"/> event has been issued.
        /// </summary>
        public event EventHandler<PlatformRunlevelChangedEventArgs> RunLevelChanged;

        /// <summary>
        /// Raised when the IoC container has been created.
        /// </summary>
        public event EventHandler<PlatformContainerCreatedEventArgs> ContainerCreated;

        /// <summary>
        /// Raised when the platform is about to launch a launchable.
        /// </summary>
        public event EventHandler<PlatformLaunchingEventArgs> Launching;

        private void OnLaunching(IApplicationLaunchable launchable)
        {
            // Copying the delegate to a local means a handler removed on another thread between
            // the null check and the call cannot leave a null to invoke. Every On* raiser here
            // uses the same pattern.
            EventHandler<PlatformLaunchingEventArgs> temporaryEventHandler = Launching;
            if (temporaryEventHandler != null)
            {
                temporaryEventHandler(this, new PlatformLaunchingEventArgs(Product, launchable, m_Container));
            }
        }

        /// <summary>
        /// Raised when the platform has launched a launchable.
        /// </summary>
        public event EventHandler<PlatformLaunchedEventArgs> Launched;

        private void OnLaunched(IApplicationLaunchable applicationLaunchable, int exitCode)
        {
            EventHandler<PlatformLaunchedEventArgs> temporaryEventHandler = Launched;
            if (temporaryEventHandler != null)
            {
                temporaryEventHandler(this, new PlatformLaunchedEventArgs(Product, applicationLaunchable, exitCode));
            }
        }

        /// <summary>
        /// Raised when the platform is about to initialize itself.
        /// </summary>
        public event EventHandler Initializing;

        private void OnInitializing()
        {
            EventHandler temporaryEventHandler = Initializing;
            if (temporaryEventHandler != null)
            {
                temporaryEventHandler(this, new EventArgs());
            }
        }

        /// <summary>
        /// Raised after bundles are activated and before the launchable is built. Handlers get the
        /// product and the populated container.
        /// </summary>
        public event EventHandler<PlatformInitializedEventArgs> Initialized;

        private void OnInitialized()
        {
            EventHandler<PlatformInitializedEventArgs> temporaryEventHandler = Initialized;
            if (temporaryEventHandler != null)
            {
                temporaryEventHandler(this, new PlatformInitializedEventArgs(Product, m_Container));
            }
        }

        public event EventHandler<RuntimeChangedEventArgs> RuntimeChanged;

        /// <summary>
        /// Public so other components can route runtime changes through the platform. The caller's
        /// sender is passed on unchanged, rather than this.
        /// </summary>
        public void RaiseRuntimeChanged(object sender, RuntimeChangedEventArgs e)
        {
            EventHandler<RuntimeChangedEventArgs> temporaryEventHandler = RuntimeChanged;
            if (temporaryEventHandler != null)
            {
                temporaryEventHandler(sender, e);
            }
        }

        #endregion

        /// <summary>
        /// Runs a full launch with auto-shutdown. The using block then calls Dispose again, which
        /// only logs because m_IsDisposed is already set. Exceptions from the launch propagate
        /// after disposal.
        /// </summary>
        public static int Launch(IProductProvider productProvider, ICommandLineArguments arguments)
        {
            using (IPlatform platform = new Platform(productProvider, arguments))
            {
                int exitCode = platform.Launch();

                return exitCode;
            }
        }

        /// <summary>
        /// Triggers loading and launching the product instance.
        /// </summary>
        /// <returns>
        /// <para>
        /// <list type="table">
        ///     <listheader>
        ///         <term>Exit code</term>
        ///         <description>Descritpion</description>
        ///     </listheader>
        ///     <item>
        ///         <term>0</term>
        ///         <description>Product was launched and exited cleanly.</description>
        ///     </item>
        ///     <item>
        ///         <term>1</term>
        ///         <description>Product was launch but with an error.</description>
        ///     </item>
        ///     <item>
        ///         <term>2</term>
        ///         <description>Product configuration error.</description>
        ///     </item>
        ///     <item>
        ///         <term>3</term>
        ///         <description>Platform ran into an un-handled exception.</description>
        ///     </item>
        /// </list>
        /// </para>
        /// </returns>
        public int Launch()
        {
            // Auto-shutdown is on, so the platform is disposed before this returns.
            return Launch(true);
        }

        /// <summary>
        /// The launchable is discarded. With autoShutdown false, the platform stays alive and the
        /// caller must call Shutdown or Dispose.
        /// </summary>
        public int Launch(bool autoShutdown)
        {
            IApplicationLaunchable applicationLaunchable;
            int exitCode;
            InnerLaunch(autoShutdown, out exitCode, out applicationLaunchable);
            return exitCode;
        }

        /// <summary>
        /// Never shuts down automatically. The returned launchable therefore refers to a live
        /// container, and the caller owns shutdown.
        /// </summary>
        public int Launch(out IApplicationLaunchable launchable)
        {
            int exitCode;
            InnerLaunch(false, out exitCode, out launchable);
            return exitCode;
        }

        /// <summary>
        /// Same as Dispose, including its run-once behaviour.
        /// </summary>
        public void Shutdown()
        {
            Dispose();            
        }

        /// <summary>
        /// Stage order is locale, Initializing, command line, container, ContainerCreated,
        /// services, preferences, service registry, bundle activation, Initialized, build,
        /// Launching, run, Launched. exitCode starts at 1 and changes only to the launchable's
        /// return value, so any exception leaves 1 in the exit log.
        /// </summary>
        private void InnerLaunch(bool autoShutdown, out int exitCode, out IApplicationLaunchable launchable)
        {
            // Subscribed for the whole launch, including the launchable's run, and removed in the
            // outermost finally.
            AppDomain.CurrentDomain.UnhandledException += LogUnhandledException;

            try
            {
                exitCode = 1;
                Log.DebugFormat("Platform launch ({0})...", Utils.GetProcessAndAppDomainAndThreadIdInfos());

                // Set only by the catch below, so exception text is logged only when the launch
                // threw.
                string exitDetails = null;

                try
                {
                    // Runs first so that event handlers and command-line output use the configured
                    // culture.
                    ApplyLocale();

                    OnInitializing();

                    // Can end the process with Environment.Exit before any container exists.
                    HandleCommandLineArguments();

                    IContainerFactory containerAdapter = GetContainerAdapter();

                    // Create container from adapter.
                    m_Container = containerAdapter.Create(this);

                    // Everything after container creation is inside this try. With autoShutdown,
                    // the container and services are therefore released even when registration,
                    // activation or the launchable throws.
                    try
                    {

                        // Raise ContainerCreated event.
                        OnContainerCreated();

                        // register predefined services.
                        m_PredefinedServices = AddPredefinedServices();

                        IExtensionRegistry extensionRegistry = m_Container.Resolve<IExtensionRegistry>();

                        IObjectBuilderService objectBuilderService = m_Container.Resolve<IObjectBuilderService>();

                        // Created after the predefined services because it needs the object
                        // builder's ResolveType. It is not in m_PredefinedServices, so
                        // DisposePredefinedServices does not touch it.
                        m_PreferenceStoreManager = new PreferenceStoreManager(m_LogProvider, m_Product.PlatformConfiguration.Preferences, objectBuilderService.ResolveType);

                        m_Container.Add("ixvivex.preferences.store.manager", m_PreferenceStoreManager, typeof(PreferenceStoreManager));

                        // Both casts expect the concrete classes registered in
                        // AddPredefinedServices, which are needed to reach ActivateBundles and
                        // AddServices. Any other resolved type throws InvalidCastException.
                        BundleService serviceBundleSupport = (BundleService)m_Container.Resolve<IBundleService>();

                        ServiceRegistry serivceRegistry = (ServiceRegistry)m_Container.Resolve<IServiceRegistry>();

                        // Services from the extension registry are added before bundles are
                        // activated.
                        serivceRegistry.AddServices(extensionRegistry);
                        
                        serviceBundleSupport.ActivateBundles(objectBuilderService);
                        

                        OnInitialized();

                        // The configured id selects the extension; see BuildApplicationLaunchable
                        // for the fallback and the failure case.
                        launchable = BuildApplicationLaunchable(Product.PlatformConfiguration.ApplicationLaunchable, extensionRegistry, objectBuilderService);

                        OnLaunching(launchable);

                        exitCode = launchable.Launch();

                        OnLaunched(launchable, exitCode);
                    }
                    finally
                    {
                        // Runs on success and on exceptions alike. The out parameter is cleared so
                        // the caller never receives a launchable whose container has been
                        // disposed.
                        if (autoShutdown)
                        {
                            launchable = null;
                            Shutdown();
                        }
                    }
                }
                catch (Exception exception)
                {
                    // Saves the full exception text for the log below. The bare throw rethrows it
                    // with its stack trace intact.
                    exitDetails = exception.ToString();
                    throw;
                }
                finally
                {
                    // Runs on every path. An exit code of 0 is logged at debug level; anything
                    // else is logged as an error.
                    string exitMessage = String.Format("Platform exited with code {0} ({1}).",
                                                       exitCode, Utils.GetProcessAndAppDomainAndThreadIdInfos());
                    if (exitCode == 0)
                    {
                        Log.DebugFormat(exitMessage, exitCode);
                    }
                    else
                    {
                        Log.ErrorFormat(exitMessage, exitCode);

                        // Non-null only when the catch ran, so a launchable that returned, say, 1
                        // logs the code without details.
                        if (exitDetails != null)
                        {
                            Log.Error(exitDetails);
                        }
                    }
                }
            }
            finally
            {
                // Removed even if the exit logging itself throws.
                AppDomain.CurrentDomain.UnhandledException -= LogUnhandledException;
            }
        }

        /// <summary>
        /// Handlers see the container before any predefined service is registered, so this is the
        /// point to adjust it.
        /// </summary>
        private void OnContainerCreated()
        {
            EventHandler<PlatformContainerCreatedEventArgs> temporaryEventHandler = ContainerCreated;
            if (temporaryEventHandler != null)
            {
                temporaryEventHandler(this, new PlatformContainerCreatedEventArgs(m_Container));
            }
        }

        /// <summary>
        /// Type.GetType with throwOnError false returns null for an unresolvable name, so the name
        /// generally needs to be assembly-qualified. Null is traced, logged and turned into
        /// PlatformConfigurationException. The type needs a parameterless constructor and must
        /// implement IContainerFactory, or the cast throws.
        /// </summary>
        private IContainerFactory GetContainerAdapter()
        {
            Type containerType = Type.GetType(Product.PlatformConfiguration.IoC.ContainerAdapter, false);

            if (containerType == null)
            {
                string message = string.Format("Could not instantiate Platform container adapter (Type.GetType failed to load '{0}').",
                                               Product.PlatformConfiguration.IoC.ContainerAdapter);
                Trace.WriteLine(message);
                Log.Error(message);
                throw new PlatformConfigurationException(message);
            }

            return (IContainerFactory)Activator.CreateInstance(containerType);
        }

        private void HandleCommandLineArguments()
        {
            // A parse failure or a help request prints version and usage, then exits the process.
            // The exit code is 0 for help and 1 for a parse failure.
            if (!m_CommandLineArguments.Succeeded || m_CommandLineArguments.IsHelpDefined)
            {
                Console.WriteLine();
                PrintVersionInfo();
                Console.WriteLine();
                Console.WriteLine(m_CommandLineArguments.GetUsage());

                Environment.Exit(m_CommandLineArguments.Succeeded ? 0 : 1);
            }

            // The clean-all switch repeats both cleanups, so combining it with a single clean
            // switch empties that folder twice.
            if (m_CommandLineArguments.IsCleanCacheDefined)
            {
                Utils.CleanFolder(m_Product.PlatformConfiguration.Caching.Path);
            }

            if (m_CommandLineArguments.IsCleanPreferencesDefined)
            {
                Utils.CleanFolder(m_Product.PlatformConfiguration.Preferences.Path);
            }

            if (m_CommandLineArguments.IsCleanAllDefined)
            {
                Utils.CleanFolder(m_Product.PlatformConfiguration.Caching.Path);
                Utils.CleanFolder(m_Product.PlatformConfiguration.Preferences.Path);
            }

            if (m_CommandLineArguments.IsVersionDefined)
            {
                Console.WriteLine();
                PrintVersionInfo();
                
                // Adds a blank line only when environment output follows the version.
                if (m_CommandLineArguments.IsEnvironmentDefined)
                {
                    Console.WriteLine();
                }

            }

            if (m_CommandLineArguments.IsEnvironmentDefined)
            {
                PrintEnvironmentInfo();
            }

            // The quit switch exits with 0 after the cleaning and printing above, before any
            // container or service exists.
            if (m_CommandLineArguments.IsQuitDefined)
            {
                Environment.Exit(0);
            }
        }

        private void PrintEnvironmentInfo()
        {
            m_Log.Debug("Printing system information.");
            // Relies on SystemInformation's ToString for the printed text.
            Console.WriteLine(new SystemInformation());
        }

        private void PrintVersionInfo()
        {
            Console.WriteLine(Product.Name);
            Console.WriteLine(Product.Version);
            Console.WriteLine(Product.CompanyName);
        }

        /// <summary>
        /// Looks the id up in the extension registry. If no extension has it and it is the built-in
        /// service-launcher id, ServiceLauncher is built directly. Any other missing id is logged
        /// and thrown as PlatformConfigurationException.
        /// </summary>
        private IApplicationLaunchable BuildApplicationLaunchable(string id, IExtensionRegistry registry,
                                                IObjectBuilderService builder)
        {
            IExtension implementationExtension;

            if (!registry.TryGetExtension(id, out implementationExtension))
            {
                if (id == "ixvivex.core.runtime.serviceLauncher")
                {
                    return builder.Build<IApplicationLaunchable>("ixvivex.core.runtime.serviceLauncher", typeof (ServiceLauncher));
                }

                string errorMessage = string.Format(CultureInfo.InvariantCulture,
                                                    "Failed to launch product {0} (could not find an extension with id {1} configured in the product's application launchable point).",
                                                    Product.Name,
                                                    Product.PlatformConfiguration.ApplicationLaunchable);

                Log.Error(errorMessage);

                throw new PlatformConfigurationException(errorMessage);
            }

            // The extension's own id and implementation type are passed to the builder.
            return builder.Build<IApplicationLaunchable>(
                implementationExtension.Id, implementationExtension.Implementation);
        }

        /// <summary>
        /// Builds a multi-line report of sender, exception type, exception text and whether the
        /// runtime is terminating. The report goes to trace and to the fatal log. If building or
        /// logging the report fails, that failure is traced and rethrown from the handler.
        /// </summary>
        private void LogUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            try
            {
                // Null sender or exception object becomes "<unassigned>", so formatting never
                // dereferences null.
                string senderType = sender != null ? sender.ToString() : "<unassigned>";
                string exceptionType = e.ExceptionObject != null ? e.ExceptionObject.GetType().FullName : "<unassigned>";
                string commonLanguageRuntime = e.IsTerminating ? "terminating" : "not terminating";
                string exceptionDetails = e.ExceptionObject != null ? e.ExceptionObject.ToString() : "<unassigned>";

                StringBuilder sb = new StringBuilder("The Platform is informed about an exception unhandled by the app domain: ");
                sb.AppendLine("Sender is '" + senderType + "'.");
                sb.AppendLine("Exception type is '" + exceptionType + "'.");
                sb.AppendLine("Exception is '" + exceptionDetails + "'.");
                sb.AppendLine("Common language runtime is " + commonLanguageRuntime + ".");

                Trace.WriteLine(sb.ToString());
                Log.Fatal(sb.ToString());
            }
            catch (Exception ex)
            {
                Trace.WriteLine("Platform failed to log unhandled app domain exception and threw an exception instead.");

                Trace.WriteLine(ex);

                throw;
            }
        }

        #region Properties

        /// <summary>
        /// Null until a launch gets past preference-manager creation.
        /// </summary>
        internal PreferenceStoreManager PreferenceStoreManager
        {
            get
            {
                return m_PreferenceStoreManager;
            }
        }

        #endregion

        /// <summary>
        /// Raised when the platform is disposed.
        /// </summary>
        public event EventHandler<PlatformDisposedEventArgs> Disposed;

        /// <summary>
        /// Unload the product.
        /// </summary>
        public void Dispose()
        {
            // Logged on every call, including repeated ones, with the current disposed flag.
            Log.DebugFormat("Platform disposing ({0}, disposed state is {1})...", Utils.GetProcessAndAppDomainAndThreadIdInfos(), m_IsDisposed);

            if (!m_IsDisposed)
            {
                Log.DebugFormat("Platform shutdown ({0})...", Utils.GetProcessAndAppDomainAndThreadIdInfos());

                try
                {
                    // The services are stopped and the container disposed first, so stopping
                    // services can still use the instance-backed services disposed after it.
                    DisposeAndUnassignContainer();

                    // Skipped when DisposeAndUnassignContainer throws, for example if stopping the
                    // service registry fails. The finally below still runs.
                    DisposePredefinedServices();
                }
                finally
                {
                    // The field is per thread, so this frees the slot only when Dispose runs on
                    // the thread that created the platform.
                    if (m_Instance != null
                        && m_Instance == this)
                    {
                        m_Instance = null;
                    }

                    // Set in finally, so even a failed teardown counts as disposed and raises
                    // Disposed. A later Dispose will not retry.
                    m_IsDisposed = true;

                    OnDisposed();
                }
            }

            Log.DebugFormat("Platform disposed ({0}).", Utils.GetProcessAndAppDomainAndThreadIdInfos());
        }

        /// <summary>
        /// Walks m_PredefinedServices in table order, disposing each disposable instance. Type-only
        /// entries have a null instance and are left to the container.
        /// </summary>
        private void DisposePredefinedServices()
        {
            if (m_PredefinedServices == null)
            {
                return;
            }

            foreach (PredefinedService predefinedService in m_PredefinedServices)
            {
                // Skips the platform itself. Its Dispose would re-enter this shutdown while
                // m_IsDisposed is still false. The bundle service, listed twice, is disposed twice
                // if it is disposable.
                if (predefinedService.ServiceInstance != this
                    && predefinedService.ServiceInstance != null)
                {
                    IDisposable disposableService = predefinedService.ServiceInstance as IDisposable;

                    if (disposableService != null)
                    {
                        SafeDispose(disposableService);
                    }
                }
            }
        }

        /// <summary>
        /// Logs a failing Dispose as fatal and carries on, so one faulty service does not stop the
        /// rest from being released.
        /// </summary>
        private void SafeDispose(IDisposable instance)
        {
            try
            {
                instance.Dispose();
            }
            catch (Exception exception)
            {
                Log.Fatal(string.Format("Failed to properly dispose {0}",
                    instance.GetType()), exception);
            }
        }

        /// <summary>
        /// Does nothing when no container was created, or when the container is already disposing.
        /// m_Container is always cleared afterwards, so the host accessors fail from then on.
        /// </summary>
        private void DisposeAndUnassignContainer()
        {
            if (m_Container != null
                && !m_Container.Disposing)
            {
                try
                {
                    // Don't remove this try/finally construct as we really want to dispose the 
                    // container, even if the service registry throws an exception while closing.

                    try
                    {
                        // Do this before anything else because the services might still try to access
                        // extension registry services like resolving extensions or extension-points,
                        // which are disposed with SafeDispose() below.

                        ServiceRegistry serviceRegistry = m_Container.Resolve<ServiceRegistry>(
                            "ixvivex.core.runtime.serviceRegistry");

                        serviceRegistry.Stop();
                    }
                    finally
                    {
                        SafeDispose(m_Container);
                    }
                }
                finally
                {
                    m_Container = null;
                }
            }
        }

        private void OnDisposed()
        {
            EventHandler<PlatformDisposedEventArgs> temporaryEventHandler = Disposed;
            if (temporaryEventHandler != null)
            {
                temporaryEventHandler(this, new PlatformDisposedEventArgs());
            }
        }

        /// <summary>
        /// Acts only when the configuration is localizable, and only on the current thread. A
        /// neutral culture such as "de" is expanded with CreateSpecificCulture, to "de-DE" for
        /// example, before it is set as both the formatting culture and the UI culture.
        /// </summary>
        private void ApplyLocale()
        {
            if (Product.PlatformConfiguration.Localization.Localizable)
            {
                CultureInfo cultureInfo = Product.PlatformConfiguration.Localization.Culture;

                if (cultureInfo.IsNeutralCulture)
                {
                    cultureInfo = CultureInfo.CreateSpecificCulture(cultureInfo.Name);
                }

                Thread.CurrentThread.CurrentCulture = cultureInfo;
                Thread.CurrentThread.CurrentUICulture = cultureInfo;
            }
        }

        /// <summary>
        /// Forwards to the container; throws NullReferenceException when no container exists.
        /// </summary>
        public T Resolve<T>()
        {
            return m_Container.Resolve<T>();
        }

        public T Resolve<T>(string id)
        {
            return m_Container.Resolve<T>(id);
        }

        /// <summary>
        /// Checks Contains first, so a missing registration yields false and default(T) instead of
        /// a resolve failure.
        /// </summary>
        public bool TryResolve<T>(out T instance)
        {
            if (!m_Container.Contains<T>())
            {
                instance = default(T);
                return false;
            }

            instance = m_Container.Resolve<T>();
            return true;
        }

        public bool Contains<T>()
        {
            return m_Container.Contains<T>();
        }
    }
}
