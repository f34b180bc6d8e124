namespace Ixvivex.UI.Workbench {
  using System;
  using System.Collections.Generic;
  using System.Windows.Forms;
  using Ixvivex.Core.Runtime;
  using Ixvivex.Core.Runtime.Parameterization;
  using Ixvivex.UI.Actions;
  using Ixvivex.Core.Runtime.DataBinding;
  using Ixvivex.Core.Runtime.Contexts;

  public abstract class ActionToToolStripDataLink : ActionDataLink {
    private readonly ISelectionService m_SelectionService;
    private readonly IStatusService m_StatusService;

    protected ActionToToolStripDataLink(IActionService actionService, ISelectionService selectionService,
      IDataBindingService dataBindingService, IContextService contextService,
      IStatusService statusService, ILogProvider logProvider)
      : base(actionService, selectionService, dataBindingService, contextService, statusService, logProvider) {
      m_SelectionService = selectionService;
      m_StatusService = statusService;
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

    /// <summary>
    /// Click handler of linked items: runs the action of this link.
    /// </summary>
    protected void DestinationClicked(object sender, EventArgs e) {
      RunAction(sender);
    }

    /// <summary>
    /// Click handler of linked toggle items: runs the action of this link.
    /// </summary>
    protected void ButtonClicked(object sender, EventArgs e) {
      RunAction(sender);
    }

    /// <summary>
    /// Double click handler of linked toggle buttons: runs the action of this link.
    /// </summary>
    protected void ButtonDoubleClicked(object sender, EventArgs e) {
      RunAction(sender);
    }

    /// <summary>
    /// Click handler of the button part of linked drop-down items: runs the action of this link.
    /// </summary>
    protected void DropDownButtonClick(object sender, EventArgs e) {
      RunAction(sender);
    }

    /// <summary>
    /// Click handler of the button part of linked split items: runs the checked entry of the
    /// drop-down, the one the button shows, else the action of this link.
    /// </summary>
    protected void ButtonClick(object sender, EventArgs e) {
      ToolStripDropDownItem owner = sender as ToolStripDropDownItem;
      if (owner != null) {
        foreach (ToolStripItem entry in owner.DropDownItems) {
          ToolStripMenuItem menuItem = entry as ToolStripMenuItem;
          if (menuItem != null && menuItem.Checked) {
            RunEntry(owner, menuItem);
            return;
          }
        }
      }
      RunAction(sender);
    }

    /// <summary>
    /// Runs a drop-down entry that this link made: an action entry runs its action, any other
    /// entry runs the action of this link with the entry's object as selection. The entry becomes
    /// the checked one; a split button shows it. Entries that are linked items themselves run
    /// through their own links.
    /// </summary>
    protected void DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e) {
      ToolStripItem clicked = e.ClickedItem;
      ToolStripDropDownItem owner = sender as ToolStripDropDownItem;
      if (owner == null || clicked.Tag == null || IsLinkedItem(clicked)) {
        return;
      }
      foreach (ToolStripItem entry in owner.DropDownItems) {
        ToolStripMenuItem menuItem = entry as ToolStripMenuItem;
        if (menuItem != null) {
          menuItem.Checked = ReferenceEquals(entry, clicked);
        }
      }
      if (owner is ToolStripSplitButton) {
        owner.Text = clicked.Text;
        owner.ToolTipText = clicked.ToolTipText;
        owner.Image = clicked.Image;
      }
      RunEntry(owner, clicked);
    }

    private void RunEntry(ToolStripItem owner, ToolStripItem entry) {
      IAction entryAction = entry.Tag as IAction;
      if (entryAction != null) {
        RunAction(owner, entryAction, new Parameter("selection", m_SelectionService.CurrentSelection));
      } else {
        RunAction(owner, Action, ObjectSelection.CreateSelectionParameter(entry.Tag));
      }
    }

    private bool IsLinkedItem(ToolStripItem item) {
      IAction itemAction = item.Tag as IAction;
      if (itemAction != null) {
        foreach (IDataLink link in DataBindingService.FindDataLinksForSource(itemAction)) {
          foreach (object destination in link.Destinations) {
            if (ReferenceEquals(destination, item)) {
              return true;
            }
          }
        }
      }
      return false;
    }

    private void RunAction(object destination) {
      RunAction(destination, Action, new Parameter("selection", m_SelectionService.CurrentSelection));
    }

    /// <summary>
    /// Runs the action with its own parameters and the given selection in a new context and hands
    /// its status on.
    /// </summary>
    private void RunAction(object destination, IAction action, IParameter selection) {
      FocusParentItem(destination);
      List<IParameter> parameters = new List<IParameter>(action.Parameters) { selection };
      m_StatusService.HandleStatus(action.Execute(new ActionExecutionArguments(this, new Context(GetType().Name, ContextService), ContextService.ActiveContexts, parameters.ToArray())));
    }
  }
}
