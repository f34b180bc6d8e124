namespace Ixvivex.UI.Workbench.Internal
{
  using System;
  using System.Collections.Generic;
  using System.Windows.Forms;

  using Ixvivex.Core.Runtime;
  using Ixvivex.Core.Runtime.CodeAnalysis;
  using Ixvivex.Core.Runtime.DataBinding;
  using Ixvivex.UI.Actions;

  /// <summary>
  /// Default behavior implementation of an <see cref="IFunctionalActionGroup"/> that has a
  /// toggle/"0..n can be active at a time" behavior that supports target syncing.
  /// </summary>
  [Experimental]
  [FunctionalActionGroupBehavior("ixvivex.ui.workbench.actions.functionalActionGroups.behaviors.syncWithSelectedTargetToggle",
                                 "ixvivex.ui.workbench.internal",
                                 typeof(SyncWithSelectedTargetToggleFunctionalActionGroupBehavior))]
  internal class SyncWithSelectedTargetToggleFunctionalActionGroupBehavior : SyncWithSelectedTargetRadioFunctionalActionGroupBehavior
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="SyncWithSelectedTargetToggleFunctionalActionGroupBehavior"/> class.
    /// </summary>
    /// <param name="actionService">The service that manages assignment of behavior implementations.</param>
    /// <param name="dataBindingService">The service that manages data bindings.</param>
    /// <param name="pageService">The page service.</param>
    public SyncWithSelectedTargetToggleFunctionalActionGroupBehavior(
      IActionService actionService,
      IDataBindingService dataBindingService,
      IPageService pageService)
      : base(actionService, dataBindingService, pageService)
    {
    }

    /// <summary>
    /// See <see cref="IFunctionalActionGroupBehavior"/>.
    /// </summary>
    public override void Apply(FunctionalActionGroupBehaviorArguments arguments)
    {
      IToolbarPart target;
      List<IAction> assignedActions = ResolveAssignedActions();
      // The preconditions match the radio behavior: assigned actions and a toolbar with the sync
      // target id must exist.
      if (assignedActions == null || assignedActions.Count == 0
        || !TryGetToolbarPart(this.PageService.SelectedPart, out target))
      {
        arguments.CancelExecution = true;
        return;
      }

      IFunctionalActionGroup[] actionGroups = ActionService.GetFunctionalActionGroupsForTarget(target.TypeId);
      if (actionGroups.Length == 0)
      {
        arguments.CancelExecution = true;
        return;
      }

      var targetGroup = actionGroups.Length == 1
                         ? actionGroups[0]
                         : FindValidTargetGroup(actionGroups);

      // Initialize
      if (arguments.ExecutingAction == null || arguments.Initialize)
      {
        Initialize(target, targetGroup);
        return;
      }

      ToolStripItem trigger = GetTriggerFromParameters(arguments.Parameters);

      List<IAction> actions;
      if (!TryGetActionInstancesFromGroup(targetGroup, out actions))
      {
        return;
      }

      // In toggle mode, siblings are left alone. Only the target item whose Tag equals the
      // trigger's takes over the trigger's check state.
      foreach (ToolStripItem destination in GetDestinationsForOwner((ToolStrip)target.Widget, GetDataLinksForActions(actions.FindAll(a => AssignedGroup.ActionIds.Contains(a.Id)))))
      {
        if (!object.Equals(destination.Tag, trigger.Tag))
        {
          continue;
        }
        SetChecked(destination, IsChecked(trigger));
      }
    }
  }
}
