/*
 * Makes the actions assigned to a functional action group act like radio buttons, with one checked
 * at a time. Apply has two modes. When initializing, or when no action is executing, it sets the
 * action states so exactly one is checked. Otherwise it takes the clicked tool strip item from the
 * "trigger" parameter, unchecks every bound item on the same ToolStrip, checks the trigger and
 * copies an optional "icon" image onto it. The bound items are found by asking the data binding
 * service for each assigned action's data links and reading their destinations.
 */
using System;
using System.Collections.Generic;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.DataBinding;
using Ixvivex.Core.Runtime.Parameterization;
using Ixvivex.Core.Utilities;
using Ixvivex.UI.Actions;
using Ixvivex.UI.WinForms;

using WFForms = System.Windows.Forms;

namespace Ixvivex.UI.Workbench.Internal
{
    [FunctionalActionGroupBehavior("ixvivex.ui.workbench.actions.functionalActionGroups.behaviors.asyncRadio", "ixvivex.ui.workbench.internal", typeof(AsyncRadioFunctionalActionGroupBehavior))]
    [Ixvivex.Core.Runtime.CodeAnalysis.Experimental]
    internal class AsyncRadioFunctionalActionGroupBehavior: FunctionalActionGroupBehavior
    {
        /// <summary>
        /// Used only to look up data links for the assigned actions.
        /// </summary>
        private IDataBindingService DataBindingService
        {
            get;
            set;
        }

        public AsyncRadioFunctionalActionGroupBehavior(IActionService actionService, IDataBindingService dataBindingService)
            : base(actionService)
        {
            // A null service is rejected here, so later lookups can use it without checks.
            if (dataBindingService == null)
            {
                throw new ArgumentNullException("dataBindingService");
            }

            DataBindingService = dataBindingService;
        }

        protected IEnumerable<IDataLink> AssignedDataLinks
        {
            // Recomputed on each read, so it reflects the current bindings rather than a cached
            // list.
            get { return GetDataLinksForActions(ResolveAssignedActions()); }
        }

        public override string Id
        {
            get { return "ixvivex.ui.workbench.actions.functionalActionGroups.behaviors.asyncRadio"; }
        }

        public override void Apply(FunctionalActionGroupBehaviorArguments arguments)
        {
            List<IAction> assignedActions = ResolveAssignedActions();
            // A group with no assigned actions has nothing to keep in step, so both modes are
            // skipped.
            if (assignedActions == null || assignedActions.Count == 0)
            {
                return;
            }

            if (arguments.ExecutingAction == null || arguments.Initialize)
            {
                Initialize();
                return;
            }

            WFForms.ToolStripItem trigger = GetTriggerFromParameters(arguments.Parameters);
            // Only items on the trigger's own ToolStrip are touched, so a menu copy and a toolbar
            // copy of the group are updated separately.
            List<WFForms.ToolStripItem> destinations = GetDestinationsForOwner(trigger.Owner, AssignedDataLinks);

            UpdateCheckStateOfDestinations(trigger, destinations);

            // The image step runs last and does not depend on the check-state step.
            UpdateImageOfTrigger(trigger, arguments);
        }

        protected void UpdateImageOfTrigger(WFForms.ToolStripItem trigger, FunctionalActionGroupBehaviorArguments arguments)
        {
            // Array.Find returns the first parameter whose id is "icon", or null if there is none.
            IParameter imageParameter = Array.Find(arguments.Parameters, delegate(IParameter p) 
            { 
                return (p.Id == "icon"); 
            });

            // A missing icon or a value that is not an Image leaves the trigger's current image in
            // place.
            if (imageParameter != null && imageParameter.Value is System.Drawing.Image)
            {
                trigger.Image = (System.Drawing.Image) imageParameter.Value;
            }
        }

        protected WFForms.ToolStripItem GetTriggerFromParameters(IParameter[] parameters)
        {
            WFForms.ToolStripItem value;
            // A missing parameter and an item that is neither a ToolStripMenuItem nor a
            // ToolStripButton both end in the same exception.
            if (!Parameter.TryFindValueForParameter<WFForms.ToolStripItem>(parameters, "trigger", out value) || !(value is WFForms.ToolStripMenuItem || value is WFForms.ToolStripButton))
            {
                throw new PlatformRuntimeException("Parameter 'trigger' missing or invalid.");
            }

            return value;
        }

        protected void UpdateCheckStateOfDestinations(WFForms.ToolStripItem trigger, IEnumerable<WFForms.ToolStripItem> destinations)
        {
            // The trigger may be among the destinations; it is unchecked here with the rest and
            // then checked again below, so this order must stay.
            foreach (WFForms.ToolStripItem destination in destinations)
            {
                if (IsChecked(destination))
                {
                    SetChecked(destination, false);
                }
            }

            // Checking the trigger last leaves it as the only checked item among those found.
            SetChecked(trigger, true);
        }

        protected List<WFForms.ToolStripItem> GetDestinationsForOwner(WFForms.ToolStrip owner, IEnumerable<IDataLink> datalinks)
        {
            List<WFForms.ToolStripItem> items = new List<WFForms.ToolStripItem>();
            foreach (IDataLink datalink in datalinks)
            {
                foreach (object destination in datalink.Destinations)
                {
                    WFForms.ToolStripItem datalinkItem = destination as WFForms.ToolStripItem;
                    // The Items check drops items whose Owner still points at this strip although
                    // the strip no longer lists them. The same item reached through two data links
                    // is added twice, which is harmless here.
                    if (datalinkItem != null && ReferenceEquals(datalinkItem.Owner, owner) && datalinkItem.Owner.Items.Contains(datalinkItem))
                    {
                        items.Add(datalinkItem);
                    }
                }
            }

            return items;
        }

        public override bool NotifyWhenActionsAreExecuted
        {
            get { return false; }
        }

        private void Initialize()
        {
            List<IAction> assignedActions = ResolveAssignedActions();
            if (assignedActions == null || assignedActions.Count == 0)
            {
                return;
            }

            // For example, with actions A (initially unchecked), B and C (both initially checked),
            // A becomes unchecked, B checked and C unchecked.
            bool enabledActionFound = false;
            foreach (IAction action in assignedActions)
            {
                // Only the first action whose initial state is Checked keeps it; later ones are
                // forced to Unchecked.
                if (!enabledActionFound && action.InitialState == State.Checked)
                {
                    action.State = State.Checked;
                    enabledActionFound = true;
                }
                else
                {
                    action.State = State.Unchecked;
                }
            }

            if (!enabledActionFound)
            {
                // If no action starts checked, all were just set to Unchecked and the first in the
                // list is chosen.
                assignedActions[0].State = State.Checked;
            }
        }

        protected bool IsChecked(object o)
        {
            if (o is WFForms.ToolStripMenuItem)
            {
                return ((WFForms.ToolStripMenuItem) o).Checked;
            }

            if (o is WFForms.ToolStripButton)
            {
                return ((WFForms.ToolStripButton) o).Checked;
            }

            if (o is ToolStripSplitToggleButton)
            {
                return ((ToolStripSplitToggleButton) o).Checked;
            }

            // Any other item type counts as unchecked.
            return false;
        }

        /// <summary>
        /// Unlike GetTriggerFromParameters, this also handles ToolStripSplitToggleButton; other
        /// types are left unchanged.
        /// </summary>
        protected void SetChecked(object o, bool value)
        {
            if (o is WFForms.ToolStripMenuItem)
            {
                ((WFForms.ToolStripMenuItem) o).Checked = value;
            }

            if (o is WFForms.ToolStripButton)
            {
                ((WFForms.ToolStripButton) o).Checked = value;
            }

            if (o is ToolStripSplitToggleButton)
            {
                ((ToolStripSplitToggleButton) o).Checked = value;
            }
        }

        protected IEnumerable<IDataLink> GetDataLinksForActions(IEnumerable<IAction> actions)
        {
            List<IDataLink> datalinks = new List<IDataLink>();
            foreach (IAction action in actions)
            {
                // The links of every action are joined into one list in the order of the actions.
                datalinks.AddRange(DataBindingService.FindDataLinksForSource(action));
            }

            return datalinks;
        }
    }
}
