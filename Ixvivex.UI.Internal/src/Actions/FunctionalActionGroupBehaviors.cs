using System.Collections.Generic;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.CodeAnalysis;
using Ixvivex.UI.Actions;
using Ixvivex.UI.Internal.Resources;

namespace Ixvivex.UI.Internal.Actions
{
    /// <summary>
    /// Behavior that implements radio behavior on actions, while syncing the state of each action with some different target.
    /// </summary>
    [Experimental]
    [FunctionalActionGroupBehavior("ixvivex.ui.actions.functionalActionGroups.behaviors.syncRadio", Constants.Bundle.Id, typeof(SyncRadioFunctionalActionGroupBehavior))]
    internal class SyncRadioFunctionalActionGroupBehavior : FunctionalActionGroupBehavior
    {
        public SyncRadioFunctionalActionGroupBehavior(IActionService actionService) : base(actionService)
        {
        }

        /// <inheritdoc />
        public override string Id
        {
            get { return "ixvivex.ui.actions.functionalActionGroups.behaviors.syncRadio"; }
        }

        /// <inheritdoc />
        public override void Apply(FunctionalActionGroupBehaviorArguments arguments)
        {
            // Nothing happens for a group whose actions cannot be resolved.
            var actions = ResolveAssignedActions();

            if (actions == null || actions.Count == 0)
            {
                return;
            }

            // No executing action means an initialisation pass rather than a user click.
            if (arguments.ExecutingAction == null)
            {
                Initialize();
                return;
            }

            IList<IAction> checkedActions = actions.FindAll(a => a.State == State.Checked);

            // None checked: the clicked action becomes checked. One checked and it is the clicked
            // one: execution is cancelled so it cannot be unchecked. Another checked: it drops to
            // Unchecked and the clicked one is checked.
            if (checkedActions.Count == 0)
            {
                arguments.ExecutingAction.State = State.Checked;
            }
            else if (checkedActions.Count == 1)
            {
                if (checkedActions[0] == arguments.ExecutingAction)
                {
                    if (arguments.ExecutingAction.State == State.Checked)
                    {
                        arguments.CancelExecution = true;
                    }
                    else
                    {
                        arguments.ExecutingAction.State = State.Checked;
                    }
                }
                else
                {
                    checkedActions[0].State = State.Unchecked;
                    arguments.ExecutingAction.State = State.Checked;
                }
            }
            else
            {
                // More than one checked action breaks the radio rule.
                throw new PlatformRuntimeException(Messages.ApplyActions);
            }
        }

        /// <inheritdoc />
        public override bool NotifyWhenActionsAreExecuted
        {
            get { return false; }
        }

        private void Initialize()
        {
            bool checkedActionAssigned = false;

            foreach (var action in ResolveAssignedActions())
            {
                // Only the first action whose initial state is Checked stays checked; e.g. with
                // three actions initially Checked, the second and third become Unchecked.
                if (!checkedActionAssigned && action.InitialState == State.Checked)
                {
                    action.State = State.Checked;
                    checkedActionAssigned = true;
                }
                else
                {
                    action.State = State.Unchecked;
                }
            }
        }
    }

    /// <summary>
    /// Implements void logic (the application will not react when any of the assigned actions are executed).
    /// </summary>
    [FunctionalActionGroupBehavior("ixvivex.ui.actions.functionalActionGroups.behaviors.void", Constants.Bundle.Id, typeof(VoidFunctionalActionGroupBehavior))]
    internal class VoidFunctionalActionGroupBehavior : FunctionalActionGroupBehavior
    {
        public VoidFunctionalActionGroupBehavior(IActionService actionService) : base(actionService)
        {
        }

        /// <inheritdoc />
        public override string Id
        {
            get { return "ixvivex.ui.actions.functionalActionGroups.behaviors.void"; }
        }

        /// <inheritdoc />
        public override void Apply(FunctionalActionGroupBehaviorArguments arguments)
        {
            if (arguments.ExecutingAction == null)
            {
                Initialize();
            }
        }

        /// <inheritdoc />
        public override bool NotifyWhenActionsAreExecuted
        {
            get { return false; }
        }

        private void Initialize()
        {
            foreach (var action in ResolveAssignedActions())
            {
                // Unlike the radio behavior, several actions may start checked; each keeps a
                // Checked initial state and all others become Unchecked.
                action.State = action.InitialState == State.Checked ? State.Checked : State.Unchecked;
            }
        }
    }
}
