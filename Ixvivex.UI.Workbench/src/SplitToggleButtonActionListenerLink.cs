/*
 * A listener link that keeps the Checked state of a menu item or a split toggle button equal to
 * whether the action's state is Checked.
 */
namespace Ixvivex.UI.Workbench {
  using System;
  using System.Windows.Forms;
  using Ixvivex.UI.Actions;
  using Ixvivex.UI.WinForms;

  public class SplitToggleButtonActionListenerLink : ToolStripItemActionListenerLink {
    public SplitToggleButtonActionListenerLink(
      ToolStripItem item, IAction action)
      : base(item, action) {
      // The base constructor has already run when this check is made. Item types other than these
      // two raise InvalidOperationException.
      if (!(item is ToolStripMenuItem || item is ToolStripSplitToggleButton)) {
        throw new System.InvalidOperationException(Properties.Resources.ToggleButtonItemNotFound);
      }
    }

    public override void StateChanged(IAction action) {
      if (Item.IsAlive) {
        if (Item.Target is ToolStripMenuItem) {
          ToolStripMenuItem menuItem = (ToolStripMenuItem)Item.Target;
          // Checked is written only when it differs from the action's state, so the item is
          // touched only on a real change.
          if (menuItem.Checked != (action.State == State.Checked)) {
            menuItem.Checked = action.State == State.Checked;
          }
        } else if (Item.Target is ToolStripSplitToggleButton) {
          ToolStripSplitToggleButton button = (ToolStripSplitToggleButton)Item.Target;
          if (button.Checked != (action.State == State.Checked)) {
            button.Checked = action.State == State.Checked;
          }
        } else {
          throw new System.InvalidOperationException(Properties.Resources.ToggleButtonItemNotFound);
        }
      } else {
        // Once the item has been collected, the link removes itself from the action instead of
        // updating anything.
        this.UnregisterActionListener();
      }
    }
  }
}
