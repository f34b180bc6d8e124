/*
 * Mirrors an action's enabled, visible, label and tooltip values onto a tool strip item. The link
 * holds the item through a weak reference and registers itself with the action in its constructor.
 * It unregisters when the item is disposed or when a callback finds the item collected. Sync
 * pushes the current visible and enabled values in one call.
 */
namespace Ixvivex.UI.Workbench {
  using System;
  using System.Windows.Forms;
  using Ixvivex.Core.Runtime;
  using Ixvivex.UI.Actions;

  public class ToolStripItemActionListenerLink : IActionListener, ISyncable {
    /// <summary>
    /// A weak reference, so the link on its own does not keep the item alive.
    /// </summary>
    private readonly WeakReference m_Item;
    private readonly IAction m_Action;

    public ToolStripItemActionListenerLink(ToolStripItem item, IAction action) {
      m_Item = new WeakReference(item);
      m_Action = action;
      // Unregisters as soon as the item is disposed, without waiting for garbage collection.
      item.Disposed += new EventHandler(ItemDisposed);
      // Registration comes last, after both fields are set.
      action.RegisterActionListener(this);
    }

    protected WeakReference Item {
      get {
        return m_Item;
      }
    }

    protected IAction Action {
      get {
        return m_Action;
      }
    }

    private void ItemDisposed(object sender, EventArgs e) {
      this.UnregisterActionListener();
    }

    protected void UnregisterActionListener() {
      m_Action.UnregisterActionListener(this);
    }

    #region IActionListener Members

    public void EnabledChanged(IAction action) {
      // A live item takes the new value; a collected one ends the subscription.
      if (m_Item.IsAlive) {
        ((ToolStripItem)m_Item.Target).Enabled = action.Enabled;
      } else {
        UnregisterActionListener();
      }
    }


    public void VisibleChanged(IAction action) {
      if (m_Item.IsAlive) {
        ((ToolStripItem)m_Item.Target).Visible = action.Visible;
      } else {
        UnregisterActionListener();
      }
    }

    public void LabelChanged(IAction action) {
      if (m_Item.IsAlive) {
        ((ToolStripItem)m_Item.Target).Text = action.Label;
      } else {
        UnregisterActionListener();
      }
    }

    public void ToolTipChanged(IAction action) {
      if (m_Item.IsAlive) {
        ((ToolStripItem)m_Item.Target).ToolTipText = action.Tooltip;
      } else {
        UnregisterActionListener();
      }
    }

    public void IconIdChanged(IAction action) {
      throw new System.NotImplementedException();
    }

    /// <summary>
    /// On a live item the base does nothing. Subclasses override this to mirror the checked state.
    /// </summary>
    public virtual void StateChanged(IAction action) {
      if (!m_Item.IsAlive) {
        this.UnregisterActionListener();
      }
    }

    public void Executed(IAction action) {
      // Execution changes nothing on the item; this call only prunes a dead link.
      if (!m_Item.IsAlive) {
        this.UnregisterActionListener();
      }
    }

    #endregion

    #region ISyncable Members

    /// <summary>
    /// Copies only Visible and Enabled. The label and tooltip are updated only by their change
    /// callbacks.
    /// </summary>
    public void Sync() {
      if (!m_Item.IsAlive) {
        this.UnregisterActionListener();
      } else {
        ToolStripItem item = (ToolStripItem)m_Item.Target;
        item.Visible = Action.Visible;
        item.Enabled = Action.Enabled;
      }
    }

    #endregion
  }
}
