namespace Ixvivex.UI.Workbench.Internal
{
  using Ixvivex.Core.Runtime;
  using Ixvivex.Core.Runtime.CodeAnalysis;
  using Ixvivex.Core.Runtime.DataBinding;
  using Ixvivex.Core.Runtime.Parameterization;
  using Ixvivex.UI.Actions;
  using System;
  using System.Collections.Generic;
  using System.Windows.Forms;

  /// <summary>
  /// Default behavior implementation of an <see cref="IFunctionalActionGroup"/> that has a
  /// radio/"one active at all times" behavior that supports target syncing.
  /// </summary>
  [Experimental]
  [FunctionalActionGroupBehavior("ixvivex.ui.workbench.actions.functionalActionGroups.behaviors.syncWithSelectedTargetRadio",
                                 "ixvivex.ui.workbench.internal",
                                 typeof(SyncWithSelectedTargetRadioFunctionalActionGroupBehavior))]
  internal class SyncWithSelectedTargetRadioFunctionalActionGroupBehavior : AsyncRadioFunctionalActionGroupBehavior, IDisposable
  {
    /// <summary>
    /// Gets the page service.
    /// </summary>
    /// <value>
    /// The service.
    /// </value>
    protected IPageService PageService { get; private set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="SyncWithSelectedTargetRadioFunctionalActionGroupBehavior"/> class.
    /// </summary>
    /// <param name="actionService">The service that manages assignment of behavior implementations.</param>
    /// <param name="dataBindingService">The service that manages data bindings.</param>
    /// <param name="pageService">The page service.</param>
    public SyncWithSelectedTargetRadioFunctionalActionGroupBehavior(IActionService actionService, IDataBindingService dataBindingService, IPageService pageService)
      : base(actionService, dataBindingService)
    {
      PageService = pageService;
      // The subscription is removed in Dispose; without that, the page service would keep this
      // behavior alive.
      PageService.SelectedPartChanged += SelectedPartChanged;
    }

    private void SelectedPartChanged(object sender, WorkbenchPartEventArgs e)
    {
      // A selected part whose type is the group's own target is ignored, so only parts of another
      // type trigger a re-sync.
      if (e.Part.TypeId == AssignedGroup.TargetId)
      {
        return;
      }
      Apply(new FunctionalActionGroupBehaviorArguments());
    }

    /// <summary>
    /// Gets a string ID that identifies the functional action group behavior among others.
    /// </summary>
    public override string Id
    {
      get
      {
        return "ixvivex.ui.workbench.actions.functionalActionGroups.behaviors.syncWithSelectedTargetRadio";
      }
    }

    /// <summary>
    /// Gets a value that determines whether the default execution should be interrupted
    /// after any of the assigned <see cref="IAction"/> instances has been executed.
    /// </summary>
    public override bool NotifyWhenActionsAreExecuted
    {
      get
      {
        return true;
      }
    }

    /// <summary>
    /// See <see cref="IFunctionalActionGroupBehavior"/>.
    /// </summary>
    /// <param name="arguments">The behavior arguments.</param>
    public override void Apply(FunctionalActionGroupBehaviorArguments arguments)
    {
      IToolbarPart target;
      List<IAction> assignedActions = ResolveAssignedActions();
      // Execution is cancelled when no actions are assigned or the selected view has no toolbar
      // with the sync target id.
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

      // With several candidate groups, the one sharing the most action ids is taken. This can be
      // null when none shares any id.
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

      // Check states are updated among the trigger's siblings first, so the loop below copies
      // already-final states to the target toolbar.
      List<ToolStripItem> destinations = GetDestinationsForOwner(trigger.Owner, AssignedDataLinks);
      UpdateCheckStateOfDestinations(trigger, destinations);
      UpdateImageOfTrigger(trigger, arguments);

      List<IAction> actions;
      if (!TryGetActionInstancesFromGroup(targetGroup, out actions))
      {
        return;
      }

      foreach (ToolStripItem currentDestination in GetDestinationsForOwner((ToolStrip)target.Widget, GetDataLinksForActions(actions.FindAll(a => AssignedGroup.ActionIds.Contains(a.Id)))))
      {
        ToolStripItem destination = currentDestination;
        // Items are matched by their Tag. A target item with no tag-equal source would make the
        // source null here.
        ToolStripItem source = destinations.Find(a => object.Equals(a.Tag, destination.Tag));
        if (source == null)
        {
          continue;
        }
        SetChecked(currentDestination, IsChecked(source));
        currentDestination.Image = source.Image;
      }
    }

    /// <summary>
    /// Initializes the triggers.
    /// </summary>
    protected void Initialize(IToolbarPart target, IFunctionalActionGroup targetGroup)
    {
      List<IAction> actions;
      if (!TryGetActionInstancesFromGroup(targetGroup, out actions))
      {
        return;
      }

      var initializerDestinationsList = GetDestinationsForContext(GetDataLinksForActions(actions));

      foreach (ToolStripItem currentDestination in GetDestinationsForOwner((ToolStrip)target.Widget, GetDataLinksForActions(actions.FindAll(a => AssignedGroup.ActionIds.Contains(a.Id)))))
      {
        ToolStripItem destination = currentDestination;
        // Each target toolbar item is matched by Tag to a destination resolved for this group's
        // target context.
        ToolStripItem source = initializerDestinationsList.Find(a => a is ToolStripItem && object.Equals(((ToolStripItem)a).Tag, destination.Tag)) as ToolStripItem;
        if (source == null)
        {
          // The first target item without a matching source stops the whole initialization, so the
          // items after it keep their old state.
          return;
        }

        SetChecked(source, IsChecked(currentDestination));
        source.Image = currentDestination.Image;
      }
    }

    /// <summary>
    /// Gets the destinations for context.
    /// </summary>
    /// <param name="dataLinks">The data links.</param>
    /// <returns>The affected destinations.</returns>
    private List<object> GetDestinationsForContext(IEnumerable<IDataLink> dataLinks)
    {
      var destinations = FunctionalActionGroupBehavior.GetAffectedDestinations(
            new Parameter("context", AssignedGroup.TargetId),
            dataLinks);

      if (destinations.Count == 0)
      {
        // When nothing resolves for the target id, the selected part's widget is tried as the
        // context instead.
        destinations = FunctionalActionGroupBehavior.GetAffectedDestinations(new Parameter("context", this.PageService.SelectedPart.Widget), dataLinks);
      }

      return destinations;
    }

    /// <summary>
    /// Determines best fitting action group based on a collection of action groups.
    /// </summary>
    /// <param name="targetGroups">The candidate action groups.</param>
    /// <returns>The group with the most matching action ids.</returns>
    protected IFunctionalActionGroup FindValidTargetGroup(IEnumerable<IFunctionalActionGroup> targetGroups)
    {
      int currentMatchCount = 0;
      IFunctionalActionGroup group = null;
      foreach (var targetGroup in targetGroups)
      {
        int matchCount = 0;
        foreach (string actionId in AssignedGroup.ActionIds)
        {
          if (targetGroup.ActionIds.Contains(actionId))
          {
            matchCount++;
          }
        }

        // The comparison is strict, so on a tie the earlier group wins, and a group with zero
        // matches is never chosen.
        if (matchCount > currentMatchCount)
        {
          currentMatchCount = matchCount;
          group = targetGroup;
        }
      }
      return group;
    }

    /// <summary>
    /// Tries to get a <see cref="IToolbarPart"/> from the given workbench part.
    /// </summary>
    protected bool TryGetToolbarPart(IWorkbenchPart workbenchPart, out IToolbarPart toolbarPart)
    {
      // Only view parts carry toolbars; any other selected part gives no sync target.
      if (!(workbenchPart is IViewPart))
      {
        toolbarPart = null;
        return false;
      }

      var toolbars = new List<IToolbarPart>((workbenchPart as IViewPart).Toolbars);
      toolbarPart = toolbars.Find(t => t.TypeId == AssignedGroup.SyncTargetId);
      return toolbarPart != null;
    }

    #region IDisposable

    /// <summary>
    /// Gets a value indicating whether this instance is disposed.
    /// </summary>
    /// <value>
    /// 	<c>true</c> if this instance is disposed; otherwise, <c>false</c>.
    /// </value>
    private bool Disposed { get; set; }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    private void Dispose(bool disposing)
    {
      if (Disposed)
      {
        return;
      }
      // Unsubscribing only on the disposing path keeps the finalizer path from touching the page
      // service.
      if (disposing)
      {
        PageService.SelectedPartChanged -= SelectedPartChanged;
      }

      Disposed = true;
    }
    #endregion IDisposable
  }
}
