/*
 * A listener link that keeps the Checked state of a menu item or a plain tool strip button equal
 * to whether the action's state is Checked.
 */
namespace Ixvivex.UI.Workbench {
  using System;
  using System.Windows.Forms;
  using Ixvivex.UI.Actions;
  
  public class ToggleButtonActionListenerLink : ToolStripItemActionListenerLink {
    public ToggleButtonActionListenerLink(
      ToolStripItem item, IAction action)
      : base(item, action) {
      // Item types other than these two raise InvalidOperationException once the base constructor
      // has run.
      if (!(item is ToolStripMenuItem || item is ToolStripButton)) {
        throw new System.InvalidOperationException(Properties.Resources.ToggleButtonItemNotFound);
      }
    }

    public override void StateChanged(IAction action) {
      if (Item.IsAlive) {
        if (Item.Target is ToolStripMenuItem) {
          ToolStripMenuItem menuItem = (ToolStripMenuItem)Item.Target;
          // Assigned only on a difference. For example, a Checked action with an unchecked button
          // sets Checked to true, while an already matching button is left alone.
          if (menuItem.Checked != (action.State == State.Checked)) {
            menuItem.Checked = action.State == State.Checked;
          }
        } else if (Item.Target is ToolStripButton) {
          ToolStripButton button = (ToolStripButton)Item.Target;
          if (button.Checked != (action.State == State.Checked)) {
            button.Checked = action.State == State.Checked;
          }
        } else {
          throw new System.InvalidOperationException(Properties.Resources.ToggleButtonItemNotFound);
        }
      } else {
        // A collected item ends the subscription instead of updating anything.
        this.UnregisterActionListener();
      }
    }
  }
}
