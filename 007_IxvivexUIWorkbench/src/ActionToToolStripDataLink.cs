namespace Ixvivex.UI.Workbench {
  using System.Windows.Forms;
  using Ixvivex.Core.Runtime;
  using Ixvivex.UI.Actions;
  using Ixvivex.Core.Runtime.DataBinding;
  using Ixvivex.Core.Runtime.Contexts;

  public abstract class ActionToToolStripDataLink : ActionDataLink {

    protected ActionToToolStripDataLink(IActionService actionService, ISelectionService selectionService,
      IDataBindingService dataBindingService, IContextService contextService,
      IStatusService statusService, ILogProvider logProvider)
      : base(actionService, selectionService, dataBindingService, contextService, statusService, logProvider) {
    }

    /// <summary>
    /// Moves focus to the strip holding the item. If there is none, or it can't take focus, the
    /// owner item's strip is used instead, for example a drop-down's parent menu.
    /// </summary>
    static protected void FocusParentItem(object sender) {
      ToolStripItem item = sender as ToolStripItem;
      if (item != null) {
        ToolStrip parent = item.GetCurrentParent();
        if (parent == null || !parent.CanFocus) {
          if (item.OwnerItem != null) {
            parent = item.OwnerItem.GetCurrentParent();
          }
        }
        if (parent != null) {
          parent.Focus();
        }
      }
    }
  }
}
