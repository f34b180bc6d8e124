using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Contexts;
using Ixvivex.Core.Runtime.DataBinding;
using Ixvivex.Core.Runtime.Parameterization;

namespace Ixvivex.UI.Actions {
    /// <summary>
    /// Data link for an <see cref="IAction"/>.
    /// </summary>
    public abstract class ActionDataLink : DataLink, IMessageBusAware, IConfigurable<IMessageBus> {
        private ILog m_Log;
        private IMessageBus m_MessageBus;

        private ISelectionService SelectionService {
            get; set;
        }

        private IStatusService StatusService {
            get; set;
        }

        private ILogProvider LogProvider {
            get; set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ActionDataLink"/> class.
        /// </summary>
        /// <param name="actionService">The action service.</param>
        /// <param name="selectionService">The selection service.</param>
        /// <param name="dataBindingService">The data binding service.</param>
        /// <param name="contextService">The context service.</param>
        /// <param name="statusService">The status service.</param>
        /// <param name="logProvider">The log provider.</param>
        protected ActionDataLink( IActionService actionService, ISelectionService selectionService, IDataBindingService dataBindingService,
            IContextService contextService, IStatusService statusService, ILogProvider logProvider ) : base( dataBindingService ) {

            SelectionService = selectionService;
            StatusService = statusService;
            LogProvider = logProvider;

            ActionService = actionService;
            ContextService = contextService;
        }

        /// <summary>
        /// Gets the action service.
        /// </summary>
        /// <value>The action service.</value>
        protected IActionService ActionService {
            get; private set;
        }

        /// <summary>
        /// Gets the context service.
        /// </summary>
        /// <value>The context service.</value>
        protected IContextService ContextService {
            get; private set;
        }

        private ILog Log {
            // The logger is created on first use from the concrete type, so derived links log
            // under their own type name.
            get { return m_Log ?? ( m_Log = LogProvider.GetLogger( GetType() ) ); }
        }

        /// <summary>
        /// Gets the action.
        /// </summary>
        /// <value>The source.</value>
        public IAction Action {
            get { return ( IAction ) Source; }
        }

        /// <summary>
        /// Validates the source.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>True if the source is valid.</returns>
        protected override bool ValidateSource( object source ) {
            // The is check already fails for null; the explicit null test just makes the rule
            // plain.
            return source != null
                && source is IAction;
        }

        /// <summary>
        /// Validates the parameters.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        protected override bool ValidateParameters( IParameter[] parameters ) {
            // A link with a null or empty parameter array is rejected.
            return parameters != null && parameters.Length > 0;
        }

        /// <summary>
        /// The implementation should set the content of the <see cref="DataProvider"/> which will be used in this datalink instance.
        /// </summary>
        protected override void SetUpDataProvider() {
            IParameter dataProviderId;
            // Lookup order: an explicit provider id first, then an implementation type name, then
            // the default action provider.
            if ( Action.TryGetParameter( "dataProviderId", out dataProviderId ) ) {
                DataProvider = DataBindingService.CreateDataProvider( dataProviderId.AsString );
                return;
            }

            IParameter dataProviderImplementation;
            if ( Action.TryGetParameter( "dataProviderImplementation", out dataProviderImplementation ) ) {
                // Type.GetType returns null for a name it cannot resolve, and that null goes on to
                // CreateDataProvider.
                DataProvider = DataBindingService.CreateDataProvider( Type.GetType( dataProviderImplementation.AsString ) );
                return;
            }

            DataProvider = DataBindingService.CreateDataProvider( "ixvivex.ui.dataBinding.dataProviders.action" );
        }

        /// <summary>
        /// Receives messages.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Ixvivex.Core.Runtime.DataBinding.DataChangedEventArgs"/> instance containing the event data.</param>
        public virtual void ReceiveMessage( IMessageBusAware sender, DataChangedEventArgs e ) {
            var dataLink = sender as ActionDataLink;
            if ( dataLink == null ) {
                return;
            }

            // Only messages from links bound to the same action instance are handled; reference
            // equality is used.
            if ( dataLink.Action != Action ) {
                return;
            }

            if ( e.DataChangedType != DataChangedType.Execute ) {
                return;
            }

            IAction action;
            // The current selection is always added, even when the message already carries a
            // selection parameter.
            var parameters = new List<IParameter>( e.Parameters ) { new Parameter( "selection", SelectionService.CurrentSelection ) };
            // An action supplied in the message overrides this link's action; the link's own
            // action is added as a parameter only as the fallback.
            if ( !e.TryGetParameterValue( "action", out action ) ) {
                //If not provided, use our action.
                action = this.Action;
                parameters.Add( new Parameter( "action", action ) );
            }

            // A disabled action is skipped and only logged at debug level; no status reaches the
            // status service.
            if ( action.Enabled ) {
                string contextId;
                IContext parentContext;
                if ( e.TryGetParameterValue( "context", out contextId ) ) {
                    parentContext = ContextService.GetContext( contextId );
                } else {
                    // Without a context id, a throwaway void context with undo/redo off wraps the
                    // current selection, so the execution leaves no undo history.
                    parentContext = new Context( "void", ContextService ) { UndoRedoEnabled = false };
                    parentContext.Activate( SelectionService.CurrentSelection );
                }

                var result = action.Execute( new ActionExecutionArguments( this, parentContext, ContextService.ActiveContexts, parameters.ToArray() ) );
                StatusService.HandleStatus( result );
            } else {
                if ( Log.IsDebugEnabled ) {
                    Log.Debug( "Cannot run. Action must be enabled to run." );
                }
            }
        }

        /// <summary>
        /// Applies the configuration to an object.
        /// </summary>
        /// <param name="cfg">The CFG.</param>
        public void Configure( IMessageBus cfg ) {
            if ( cfg == null ) {
                throw new ArgumentNullException();
            }

            // The message bus may be set only once; a second Configure throws even with the same
            // bus.
            if ( m_MessageBus != null ) {
                throw new WriteOnceViolatedException();
            }

            m_MessageBus = cfg;
        }

        /// <summary>
        /// Gets the message bus.
        /// </summary>
        /// <value>The message bus.</value>
        /// <remarks>By default, the application level service is injected.</remarks>
        [SuppressMessage( "Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations" )]
        public IMessageBus MessageBus {
            get {
                if ( m_MessageBus == null ) {
                    // Reading MessageBus before Configure throws instead of returning null.
                    throw new PlatformConfigurationException();
                }
                return m_MessageBus;
            }
        }

        /// <summary>
        /// Compares the actions by <see cref="IAction.OrderIndex"/> in order to sort.
        /// </summary>
        /// <param name="first">The first action to compare.</param>
        /// <param name="second">The second action to compare.</param>
        protected static int CompareActionsBySortOrder( IAction first, IAction second ) {
            // Ascending by OrderIndex; lower indexes sort first.
            return first.OrderIndex.CompareTo( second.OrderIndex );
        }

        /// <summary>
        /// Gets the parameters that should be passed on to the data provider.
        /// </summary>
        protected IParameter[] GetDataProviderParameters( object destination ) {
            // The action and active contexts are appended after the destination's own parameters.
            return new List<IParameter>( this.Parameters[ destination ] ) { new Parameter( "action", Action ), new Parameter( "activeContexts", ContextService.ActiveContexts ) }.ToArray();
        }
    }
}
