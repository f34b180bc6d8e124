/*
 * Reacts to executed actions by re-applying the behavior of every functional action group that
 * asks to be notified; every other change notification is ignored. It holds the service so that it
 * can read the current group instances at the moment of each notification.
 */
using Ixvivex.Core.Runtime.CodeAnalysis;
using Ixvivex.UI.Actions;

namespace Ixvivex.UI.Internal.Actions
{
    [Experimental]
    internal class ActionServiceActionListener : IActionListener
    {
        private ActionService ActionService { get; set; }

        internal ActionServiceActionListener(ActionService actionService)
        {
            ActionService = actionService;
        }

        void IActionListener.EnabledChanged(IAction action) { }
        void IActionListener.VisibleChanged(IAction action) { }
        void IActionListener.LabelChanged(IAction action) { }
        void IActionListener.ToolTipChanged(IAction action) { }
        void IActionListener.IconIdChanged(IAction action) { }
        void IActionListener.StateChanged(IAction action) { }

        /// <summary>
        /// Each qualifying group's behavior is applied with the executed action and Initialize set
        /// to true. Groups whose behavior does not request notification are left untouched.
        /// </summary>
        void IActionListener.Executed(IAction action)
        {
            foreach (FunctionalActionGroup actionGroup in ActionService.FunctionalActionGroups)
            {
                if (actionGroup.Behavior.NotifyWhenActionsAreExecuted)
                {
                    actionGroup.Behavior.Apply(new FunctionalActionGroupBehaviorArguments() { ExecutingAction = action, Initialize = true });
                }
            }
        }
    }
}
