using Ixvivex.Core.Runtime.CodeAnalysis;
using Ixvivex.Core.Runtime.Parameterization;

namespace Ixvivex.UI.Actions {
    /// <summary>
    /// Package of information which is needed to apply functional action group behaviors.
    /// </summary>
    [Experimental]
    public class FunctionalActionGroupBehaviorArguments {
        public FunctionalActionGroupBehaviorArguments() {
            CancelExecution = false; 
            Initialize = false; 
            // Defaults to an empty array so Parameters is not null after the parameterless
            // constructor.
            Parameters = new IParameter[ 0 ]; 
        }

        public FunctionalActionGroupBehaviorArguments( IParameter[] parameters ) : this() {
            // Replaces the empty default; passing null here leaves Parameters null.
            Parameters = parameters;
        }

        /// <summary>
        /// Gets or sets the executing action which is currently triggered.
        /// </summary>
        /// <value>The executing action.</value>
        public IAction ExecutingAction {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating if the action execution should be cancelled if the current execution returns that the action will be applied to empty arrays.
        /// </summary>
        /// <value><c>true</c> if the action has to be cancelled if the action will be applied to empty target arrays otherwise, <c>false</c>.</value>
        /// <remarks>If the execution should be cancelled depends on the type of behavior to apply.</remarks>
        public bool CancelExecution {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating if the action execution arguments should be intialized.
        /// </summary>
        /// <value><c>true</c> if the action arguments should be intialized otherwise, <c>false</c>.</value>
        /// <remarks>You can use this to ensure that default values are applied on execution.</remarks>
        public bool Initialize {
            get;
            set;
        }

        /// <summary>
        /// Gets the parameters of this action execution.
        /// </summary>
        /// <value>The parameters of this action execution.</value>
        public IParameter[] Parameters {
            get;
            private set;
        }
    }
}
