using System;
using System.Collections.Generic;

using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.CodeAnalysis;
using Ixvivex.Core.Runtime.DataBinding;
using Ixvivex.Core.Runtime.Parameterization;

namespace Ixvivex.UI.Actions {
    /// <summary>
    /// Base class for functional action group behaviors.
    /// </summary>
    /// <remarks>Use this implementation to provide custom behaviors for your functional action groups instead of using UI data links and configure a custom behavior by extension.</remarks>
    [Experimental]
    public abstract class FunctionalActionGroupBehavior : IFunctionalActionGroupBehavior, IConfigurable<IFunctionalActionGroup> {

        /// <summary>
        /// Gets the id of our controlling functional action group.
        /// </summary>
        public abstract string Id {
            get;
        }

        /// <summary>
        /// Gets a value indicating whether the behavior is notified when actions are executed.
        /// </summary>
        public abstract bool NotifyWhenActionsAreExecuted {
            get;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FunctionalActionGroupBehavior"/>.
        /// </summary>
        /// <param name="actionService">The action service.</param>
        protected FunctionalActionGroupBehavior( IActionService actionService ) {
            if( actionService == null ) {
                throw new ArgumentNullException( "actionService" );
            }
            ActionService = actionService;
        }

        /// <summary>
        /// Gets the action service.
        /// </summary>
        /// <value>The action service.</value>
        protected IActionService ActionService {
            get; private set;
        }

        protected IFunctionalActionGroup AssignedGroup {
            get; private set;
        }

        /// <summary>
        /// Applies the behavior.
        /// </summary>
        /// <param name="arguments"></param>
        public abstract void Apply( FunctionalActionGroupBehaviorArguments arguments );

        /// <summary>
        /// Resolves the assigned actions of the functional action group.
        /// </summary>
        protected List<IAction> ResolveAssignedActions() {
            List<IAction> assignedActions;
            // When any action fails to resolve, the method returns an empty list instead of a
            // partial one, and sorting is skipped.
            if( TryGetActionInstancesFromGroup( AssignedGroup, out assignedActions ) ) {
                assignedActions.Sort( ( first, second ) => first.OrderIndex.CompareTo( second.OrderIndex ) );
            }

            return assignedActions;            
        }

        /// <summary>
        /// Gets the affected destinations by a specific parameter and the data links the action is used in.
        /// </summary>
        /// <param name="parameter">The parameter which should be affected.</param>
        /// <param name="dataLinks">The data links.</param>
        /// <returns>The affected destinations.</returns>
        protected static List<object> GetAffectedDestinations( IParameter parameter, IEnumerable<IDataLink> dataLinks ) {
            var affectedDestinations = new List<object>();
            if( parameter == null || dataLinks == null ) {
                return affectedDestinations;
            }

            foreach( var dataLink in dataLinks ) {
                affectedDestinations.AddRange( dataLink.GetDestinationsEqualingParameter( parameter ) );
            }

            return affectedDestinations;
        }

        /// <summary>
        /// Gets the action instances of the actions in the specified <see cref="IFunctionalActionGroup"/>.
        /// </summary>
        /// <param name="group">The actions to get the action instances of.</param>
        /// <param name="actions">The result set of action instances.</param>
        /// <returns><c>true</c> if all actions could be resolved otherwise <c>false</c>.</returns>
        protected bool TryGetActionInstancesFromGroup( IFunctionalActionGroup group, out List<IAction> actions ) {
            var actionResultset = new List<IAction>();
            actions = new List<IAction>();

            // A null group, including one that has not been configured, gives an empty list and
            // false.
            if( group == null ) {
                return false;
            }

            foreach( var id in group.ActionIds ) {
                IAction action;
                if( !ActionService.TryGetActionInstance( id, out action ) ) {
                    // Resolution is all or nothing: the first missing id stops it, and actions
                    // resolved so far are dropped.
                    return false;
                }
                actionResultset.Add( action );
            }

            // Actions are copied into the out list only after all of them resolved.
            actions.AddRange( actionResultset );
            return true;
        }

        public void Configure( IFunctionalActionGroup cfg ) {
            if( cfg == null ) {
                throw new ArgumentNullException( "cfg" );
            }

            // The group can be assigned only once; reassignment throws WriteOnceViolatedException.
            if( AssignedGroup != null ) {
                throw new WriteOnceViolatedException( "AssignedGroup" );
            }

            AssignedGroup = cfg;
        }
    }
}
