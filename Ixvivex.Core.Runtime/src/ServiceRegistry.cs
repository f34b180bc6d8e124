/*
 * Keeps the list of service configurations, registers each one as a singleton in an IoC container,
 * and answers service lookups by id or type from that container. AddServices reads the
 * configurations from the extension registry and rejects duplicate ids. StartServices then sorts
 * them by id and adds each one not already in the container, and NotifyPlatformInitialized tells
 * lifecycle-aware services that startup is done. Each new registry tries to become the per-thread
 * Instance, and StopCore stops the other services and releases that slot.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using Ixvivex.Core.Runtime.IoC;
using Ixvivex.Core.Runtime.Resources;
using Ixvivex.Core.Utilities;


namespace Ixvivex.Core.Runtime {

    [LabelDecorator( "serviceRegistry.labeler", IconId = "defaulticons.service.png" )]
    [Service( typeof( IServiceRegistry ), typeof( ServiceRegistry ), "ixvivex.core.runtime.serviceRegistry", "ixvivex.core.runtime", Name = OriginalName )]
    public sealed class ServiceRegistry : CoreService, IServiceRegistry, IServiceProvider   {

        private const string OriginalName = "Service Registry";
        private readonly List<ServiceConfiguration> m_Configurations = new List<ServiceConfiguration>();
        private readonly IContainer m_Container;

        /// <summary>
        /// The caller's list object itself is stored, so later adds and sorting change that same
        /// list.
        /// </summary>
        internal ServiceRegistry( IContainer container, ILogProvider logProvider, IStatusMessageProvider statusMessageProvider, List<ServiceConfiguration> serviceConfiguration )
            : this( container, logProvider, statusMessageProvider ) {
            m_Configurations = serviceConfiguration;
        }

        public ServiceRegistry( IContainer container, ILogProvider logProvider, IStatusMessageProvider statusMessageProvider )
            : base( logProvider, statusMessageProvider ) {
            // Interlocked keeps ids distinct across threads; the first registry built gets 1.
            m_InstanceId = Interlocked.Increment( ref m_InstanceCount );
            m_Container = container;
            // Log is usable here because the base constructor has already set LogProvider.
            AssignInstance( this, m_InstanceId, Log );
        }


        ///<summary>
        /// Configuration for the service registry
        ///</summary>
        [HierarchyDecoratorCategory( "Configurations", "service.configurations" )]
        public ServiceConfiguration[] Configurations {
            get {
                // A new array is built on each call, so loops over it are not disturbed if the
                // list changes meanwhile.
                return m_Configurations.ToArray();
            }
        }

        internal void AddServices( IExtensionRegistry registry ) {
            // Configurations may be loaded only once, into an empty list.
            Trace.Assert( m_Configurations.Count == 0 );
            foreach ( IExtension extension in registry.GetExtensions( "ixvivex.core.runtime.services" ) ) {
                AddService( extension.BuildConfigurationFromXml<ServiceConfiguration>() );
            }
            // Every configuration is collected and checked for duplicates before any is
            // registered, and lifecycle callbacks come only after all are registered.
            StartServices();
            NotifyPlatformInitialized();
        }

        internal void NotifyPlatformInitialized() {
            foreach ( ServiceConfiguration serviceConfiguration in Configurations ) {
                // Only ids present in the container are resolved; services not implementing
                // IPlatformLifecycleAware are left alone.
                if ( m_Container.Contains( serviceConfiguration.Id ) ) {
                    IPlatformLifecycleAware lifecycle = m_Container.Resolve( serviceConfiguration.Id ) as IPlatformLifecycleAware;
                    if ( lifecycle != null ) {
                        lifecycle.PlatformInitialized();
                    }
                }
            }
        }

        private void AddService( ServiceConfiguration configuration ) {
            // Ids are compared with ==, so the match is ordinal and case-sensitive; a second
            // configuration with an existing id throws PlatformConfigurationException naming both.
            ServiceConfiguration found = m_Configurations.FirstOrDefault( d => d.Id == configuration.Id );
            if ( found != null ) {
                throw new PlatformConfigurationException( string.Format( ExceptionMessages.AddServiceFailed, configuration, found ) );
            }
            m_Configurations.Add( configuration );
        }

        /// <summary>
        /// Null sorts before any configuration; otherwise the order is by Id, case-sensitive in the
        /// invariant culture. For example, "a.svc" is registered before "b.svc".
        /// </summary>
        private static int CompareServices( ServiceConfiguration x, ServiceConfiguration y ) {
            if ( x == null ) {
                if ( y != null ) {
                    return -1;
                }
                return 0;
            }
            if ( y == null ) {
                return 1;
            }
            return string.Compare( x.Id, y.Id, false, CultureInfo.InvariantCulture );
        }

        private void StartServices() {
            m_Configurations.Sort( CompareServices );
            foreach ( ServiceConfiguration configuration in Configurations ) {
                // With throwOnError true, an unresolvable type name throws instead of returning
                // null, which ends the loop before later services are added.
                Type serviceInterface = Type.GetType( configuration.ServiceInterface, true );
                Type implementation = Type.GetType( configuration.Implementation, true );

                // An id already in the container keeps its existing registration; only a debug
                // message records the skip.
                if ( m_Container.Contains( configuration.Id ) ) {
                    if ( Log.IsDebugEnabled ) {
                        Log.DebugFormat( CultureInfo.InvariantCulture, Messages.SkippingPredefinedService, configuration.Id );
                    }
                }
                else {
                    if ( Log.IsDebugEnabled ) {
                        Log.DebugFormat( CultureInfo.InvariantCulture, Messages.AddingService, configuration.Id, implementation, serviceInterface );
                    }
                    m_Container.Add( configuration.Id, implementation, serviceInterface, ComponentLifestyle.Singleton );
                    if ( Log.IsDebugEnabled ) {
                        Log.DebugFormat( CultureInfo.InvariantCulture, Messages.AddedService, configuration.Id );
                    }
                }
            }
        }

        protected override void StopCore() {
            // Every other resolvable service is stopped even if some of them throw; the first
            // exception is kept and rethrown after cleanup, and later ones are dropped.
            Exception first = null;
            try {
                foreach ( ServiceConfiguration configuration in Configurations ) {
                    try {
                        if ( m_Container.Contains( configuration.Id ) ) {
                            IService service = m_Container.Resolve( configuration.Id ) as IService;
                            // The registry is skipped because calling Stop on itself would reenter
                            // StopCore.
                            if ( service != null && service != this ) {
                                service.Stop();
                            }
                        }
                    }
                    catch ( Exception x ) {
              first = first ?? x;
                    }
                }
            }
            finally {
                // This runs even if enumeration throws, so the per-thread slot is released; it is
                // cleared only if it still holds this registry.
                RemoveAssignedInstance( this, m_InstanceId, Log );
            }
            base.StopCore();
            if ( first != null ) {
            throw first;
            }
        }

        #region IServiceRegistry Members

        public bool HasService( string id ) {
            return m_Container.Contains( id );
        }

        public bool HasService( Type serviceType ) {
            return m_Container.Contains( serviceType );
        }

        public bool HasService<T>() {
            return m_Container.Contains( typeof( T ) );
        }

        public T GetService<T>() {
            return m_Container.Resolve<T>();
        }

        public T GetService<T>( string id ) {
            return (T)m_Container.Resolve( id, typeof( T ) );
        }

        public bool TryGetService( Type serviceType, out object service ) {
            if ( m_Container.Contains( serviceType ) ) {
                service = m_Container[ serviceType ];
                return true;
            }
            service = null;
            return false;
        }

        public bool TryGetService<T>( out T service ) {
            if ( m_Container.Contains( typeof( T ) ) ) {
                service = m_Container.Resolve<T>();
                return true;
            }
            service = default( T );
            return false;
        }

        public bool TryGetService( Type serviceType, string id, out object service ) {
            if ( m_Container.Contains( id ) ) {
                service = m_Container[ id ];
                return serviceType.IsAssignableFrom( service.GetType() );
            }
            service = null;
            return false;
        }

        public bool TryGetService<T>( string id, out T service ) {
            if ( m_Container.Contains( id ) ) {
                // A null result or one of the wrong type gives false, with service set to
                // default(T).
                object result = m_Container.Resolve( id, typeof(T) );
                if ( result != null && typeof(T).IsAssignableFrom( result.GetType() ) ) {
                    service = (T)result;
                    return true;
                }
            }
            service = default( T );
            return false;
        }

        public bool TryGetService( string id, out object service ) {
            if ( m_Container.Contains( id ) ) {
                service = m_Container[ id ];
                // An id that is present but mapped to null still gives false.
                return service != null;
            }
            service = null;
            return false;
        }

        public object GetService( Type serviceType ) {
            return m_Container.Resolve( serviceType );
        }

        #endregion


        public static IServiceRegistry Instance {
            get { return m_Instance; }
        }

        internal static void AssignInstance( IServiceRegistry value, int instanceId, ILog log ) {
            // A second registry built on the same thread does not replace the first; it logs an
            // error and stays unassigned.
            if ( m_Instance != null ) {
                log.ErrorFormat( "Failed to assign service registry instance (instance is already assigned for {0}/{1}).", instanceId, Utils.GetProcessAndAppDomainAndThreadIdInfos() );
                return;
            }
            m_Instance = value;
            if ( log.IsDebugEnabled ) {
                log.DebugFormat( "Assigned service registry instance ({0}/{1}).", instanceId, Utils.GetProcessAndAppDomainAndThreadIdInfos() );
            }
        }

        internal static void RemoveAssignedInstance( IServiceRegistry value, int instanceId, ILog log ) {
            // The slot is cleared only for the registry that holds it, so stopping an unassigned
            // registry leaves the current one in place.
            if ( m_Instance != value ) {
                log.ErrorFormat( "Failed to unassign service registry instance (instances do not match for {0}/{1}).", instanceId, Utils.GetProcessAndAppDomainAndThreadIdInfos() );
                return;
            }
            m_Instance = null;
            if ( log.IsDebugEnabled ) {
                log.DebugFormat( "Unassigned service registry instance ({0}/{1}).", instanceId, Utils.GetProcessAndAppDomainAndThreadIdInfos() );
            }
        }

        #region Fields

        private readonly int m_InstanceId;
        /// <summary>
        /// This counter is shared by all threads and changed only through Interlocked.Increment.
        /// </summary>
        private static int m_InstanceCount;

        #region Per thread instance

        /// <summary>
        /// Each thread has its own slot, so Instance returns null on a thread where no registry was
        /// built, and also after that thread's registry stops.
        /// </summary>
        [ThreadStatic]
        private static IServiceRegistry m_Instance;


        #endregion

        #endregion
    }
}
