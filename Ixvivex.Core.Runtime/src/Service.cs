using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Ixvivex.Core.Runtime.CodeAnalysis;
using Ixvivex.Core.Runtime.Resources;


namespace Ixvivex.Core.Runtime {

    /// <summary>
    /// Represents a runtime service.
    /// </summary>
    [ExtensionContract( "ixvivex.core.runtime.services" )]
    [TypeDescriptionProvider( typeof( ExtendingTypeDescriptionProvider ) )]
    [Stable]
    public abstract class Service : IService, IRuntimePart, IIdentifiable<string>, IComponentIdAware, IDisposable {

        /// <summary>
        /// Initializes a new instance of the <see cref="Service"/> class.
        /// </summary>
        protected Service() {
        }

        /// <summary>
        /// Gets the id of the service.
        /// </summary>
        [Browsable( false )]
        public string Id {
            get {
                return ComponentId;
            }
        }

        /// <summary>
        /// Write-once: a second assignment throws even with the same value. Assigning null leaves
        /// the id unset, so a later assignment is still accepted.
        /// </summary>
        [Browsable( false )]
        public string ComponentId {
            get {
                return m_ComponentId;
            }
            set {
                if ( m_ComponentId == null ) {
                    m_ComponentId = value;
                    return;
                }
                throw new WriteOnceViolatedException( "ComponentId" );
            }
        }


        /// <summary>
        /// Gets or sets the log provider of the service.
        /// </summary>
        /// <remarks>
        /// Reference to the log provider can be <see langword="null"/>.
        /// </remarks>
        [OptionalDependency]
        public ILogProvider LogProvider {
            get {
                return m_LogProvider;
            }
            // If Log was read before any provider existed, it holds a NullLog, and the first
            // non-null provider replaces it. Once a real logger exists, changing the provider does
            // not swap it.
            set {
                m_LogProvider = value;
                if ( m_Log is NullLog && m_LogProvider != null ) {
                    m_Log = m_LogProvider.GetLogger( GetType() );
                }
            }
        }

        /// <summary>
        /// Created on first use. With no provider, a NullLog is used so callers never need a null
        /// check.
        /// </summary>
        protected ILog Log {
            get {
                if ( m_Log == null ) {
                    if ( LogProvider == null ) {
                        m_Log = new NullLog();
                    }
                    else {
                        m_Log = LogProvider.GetLogger( GetType() );
                    }
                }
                return m_Log;
            }
        }

        /// <summary>
        /// Gets or sets the status message provider of the service.
        /// </summary>
        /// <remarks>
        /// Reference to the status message provider can be <see langword="null"/>.
        /// </remarks>
        [OptionalDependency]
        public IStatusMessageProvider StatusMessageProvider { get; set; }

        #region IDisposable implementation

        /// <summary>
        /// Runs only for instances whose Dispose() was not called, because Dispose suppresses
        /// finalization. disposing is false here.
        /// </summary>
        ~Service() {
            Dispose( false );
        }

        #endregion

        /// <summary>
        /// Starts the service.
        /// </summary>
        /// <seealso cref="IService.Start"/>
        /// <seealso cref="StartCore"/>
        public void Start() {
            // The order is log, then status message, then StartCore. Listeners hear of the start
            // before it happens, and if StartCore throws, the Started message has already gone
            // out.
            if ( Log.IsDebugEnabled ) {
                Log.DebugFormat( CultureInfo.InvariantCulture, "Starting service {0}.", ComponentId );
            }

            if ( StatusMessageProvider != null ) {
                var args = new RuntimeChangedEventArgs( string.Format( CultureInfo.InvariantCulture, Messages.ServiceStarting, ComponentId, GetType().Name, null ), EventType.Started );
                StatusMessageProvider.RaiseRuntimeChanged( this, args );
            }

            StartCore();
        }

        /// <summary>
        /// Stops the service.
        /// </summary>
        /// <seealso cref="IService.Stop"/>
        /// <seealso cref="StopCore"/>
        public void Stop() {
            // Unlike Start, stopping raises no status message and writes no log entry.
            StopCore();
        }

        /// <summary>
        /// Cleans up the resources gracefully when <see cref="Service"/> object is being disposed.
        /// </summary>
        /// <seealso cref="IDisposable.Dispose"/>
        public void Dispose() {
            Dispose( true );
            GC.SuppressFinalize( this );
        }

        /// <summary>
        /// Called by the <see cref="Start"/> method to implement the service start
        /// logic in a derived class.
        /// </summary>
        protected virtual void StartCore() {
        }

        /// <summary>
        /// Called by the <see cref="Stop"/> method to implement the service stop
        /// logic in a derived class.
        /// </summary>
        protected virtual void StopCore() {
        }

        protected virtual void Dispose( bool disposing ) {
        }

        #region Fields

        private string m_ComponentId;
        private ILogProvider m_LogProvider;

        private ILog m_Log;

        #endregion
    }
}
