using Ixvivex.Core.Runtime.Contexts;
using Ixvivex.Core.Runtime.Parameterization;

namespace Ixvivex.UI.Actions {
    /// <summary>
    /// Default implementation of IActionExecutionArguments.
    /// </summary>
    public sealed class ActionExecutionArguments : IActionExecutionArguments {
        private readonly object m_Trigger;
        private readonly IContext m_SourceContext;
        private readonly IContext[] m_ActiveContexts;
        private readonly IParameter[] m_Parameters;

        /// <summary>
        /// Initializes a new instance of the <see cref="ActionExecutionArguments"/> class.
        /// </summary>
        /// <param name="trigger">The trigger.</param>
        /// <param name="sourceContext">The source context.</param>
        /// <param name="activeContexts">The active contexts.</param>
        /// <param name="parameters">The parameters.</param>
        public ActionExecutionArguments( object trigger, IContext sourceContext, IContext[] activeContexts, IParameter[] parameters ) {
            m_Trigger = trigger;
            m_SourceContext = sourceContext;
            m_ActiveContexts = activeContexts;
            // The arrays are stored as given, so later changes by the caller show through these
            // properties.
            m_Parameters = parameters;
        }

        /// <summary>
        /// Gets the parameters involved in this action execution.
        /// </summary>
        /// <value>The parameters involved in this action execution.</value>
        public IParameter[] Parameters {
            get { return m_Parameters; }
        }

        /// <summary>
        /// Gets the contexts with undo redo enabled.
        /// </summary>
        /// <value>The contexts.</value>
        public IContext[] ActiveContexts {
            get { return m_ActiveContexts; }
        }

        /// <summary>
        /// Gets the source context under which this action will execute.
        /// If there are no available contexts, this will wrap the active
        /// selection in a new void context and that will be supplied as the
        /// source context.
        /// </summary>
        /// <value>The source context.</value>
        public IContext SourceContext {
            get { return m_SourceContext; }
        }

        /// <summary>
        /// Gets the object that triggered this action.
        /// </summary>
        /// <value>The trigger.</value>
        public object Trigger {
            get { return m_Trigger; }
        }
    }
}
