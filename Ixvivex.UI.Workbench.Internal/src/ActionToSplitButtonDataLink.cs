/*
 * Links an action's data to split buttons or menu items that act as a chooser. The drop-down lists
 * the provided actions or objects, one entry is checked, and the button's text, tooltip and image
 * mirror the checked entry. A refresh keeps the previous choice when it still exists; otherwise it
 * falls back to an action's Checked state or to the first entry. Selection messages copy the
 * checked state from the triggering destination to every other linked destination, data messages
 * rebuild all destinations, and state messages go to the base class.
 */
using System;
using System.Windows.Forms;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Contexts;
using Ixvivex.Core.Runtime.DataBinding;
using Ixvivex.Core.Runtime.Parameterization;
using Ixvivex.UI.Actions;

namespace Ixvivex.UI.Workbench.Internal
{
  /// <summary>
  /// Links a ToolStripSplitButton or ToolStripMenuItem to an action.
  /// </summary>
  [DataLink("ixvivex.ui.workbench.dataLinks.actionToSplitButton", "ixvivex.ui.workbench.internal", typeof(ActionToSplitButtonDataLink))]
  class ActionToSplitButtonDataLink : ActionToToolStripDataLink
  {
    /// <summary>
    /// Supplies the images for action entries that have a non-empty IconId.
    /// </summary>
    private readonly IIconResourceService m_IconResourceService;

    public ActionToSplitButtonDataLink(IActionService actionService, 
      ISelectionService selectionService, 
      IDataBindingService dataBindingService, 
      IContextService contextService, 
      IIconResourceService iconResourceService,
      IStatusService statusService, 
      ILogProvider logProvider) : 
        base(actionService, selectionService, dataBindingService, contextService, statusService, logProvider)
    {
      m_IconResourceService = iconResourceService;
    }

    private IIconResourceService IconResourceService
    {
      get { return m_IconResourceService; }
    }

    /// <summary>
    /// Null throws ArgumentNullException and any unsupported type throws InvalidOperationException
    /// before anything is wired. Both supported kinds get the drop-down click, main click and
    /// Disposed handlers; a menu item uses Click where a split button uses ButtonClick. The refresh
    /// runs last, after the handlers are attached.
    /// </summary>
    protected override void EstablishLink(object destination)
    {
      if (destination == null)
      {
        throw new ArgumentNullException("destination");
      }

      if (destination is ToolStripMenuItem)
      {
        
        (destination as ToolStripMenuItem).DropDownItemClicked += DropDownItemClicked;
        (destination as ToolStripMenuItem).Click += ButtonClick;
        (destination as ToolStripMenuItem).Disposed += DropDownButtonDisposed;

        ToolStripItemActionListenerLink link = new ToolStripItemActionListenerLink(destination as ToolStripMenuItem, Action);
      }
      else if (destination is ToolStripSplitButton)
      {        
        (destination as ToolStripSplitButton).DropDownItemClicked += DropDownItemClicked;
        (destination as ToolStripSplitButton).ButtonClick += ButtonClick;
        (destination as ToolStripSplitButton).Disposed += DropDownButtonDisposed;

        ToolStripItemActionListenerLink link = new ToolStripItemActionListenerLink(destination as ToolStripSplitButton, Action);
      }
      else
      {
        throw new InvalidOperationException("Destination is neither ToolStripMenuItem nor ToolStripSplitButton!");
      }

      RefreshSplitButton(destination);
    }

    private void DropDownButtonDisposed(object sender, EventArgs e)
    {
      Unlink(sender);
    }

    public override bool CanProvideDefaultDestination
    {
      get { return true; }
    }

    /// <summary>
    /// Follows the same rule as the drop-down link. A 'targetType' parameter typed as ToolbarType
    /// with ContextMenu or Unspecified, or no such parameter, gives a drop-capable menu item; any
    /// other ToolbarType gives a ToolStripSplitButton.
    /// </summary>
    public override object ProvideDefaultDestination(IParameter[] parameters)
    {
      ToolbarType target = ToolbarType.Unspecified;

      IParameter targetType = Array.Find(parameters, delegate(IParameter p)
      {
        return p.Id == "targetType";
      });
      if (targetType != null && targetType.Value is ToolbarType)
      {
        target = (ToolbarType)Enum.Parse(typeof(ToolbarType), targetType.AsNonEmptyString());
      }

      if (target == ToolbarType.Unspecified || target == ToolbarType.ContextMenu)
      {
        return new ToolStripMenuItem() { AllowDrop = true };
      }
      else
      {
        return new ToolStripSplitButton();
      }
    }

    /// <summary>
    /// Must detach exactly the handlers EstablishLink attached for the same destination kind; the
    /// main click is Click for menu items and ButtonClick for split buttons.
    /// </summary>
    protected override void DisestablishLink(object destination)
    {
      if (destination is ToolStripMenuItem)
      {
        (destination as ToolStripMenuItem).DropDownItemClicked -= DropDownItemClicked;
        (destination as ToolStripMenuItem).Click -= ButtonClick;
        (destination as ToolStripMenuItem).Disposed -= DropDownButtonDisposed;
      }
      else if (destination is ToolStripSplitButton)
      {
        (destination as ToolStripSplitButton).DropDownItemClicked -= DropDownItemClicked;
        (destination as ToolStripSplitButton).ButtonClick -= ButtonClick;
        (destination as ToolStripSplitButton).Disposed -= DropDownButtonDisposed;
      }
      else
      {
        throw new InvalidOperationException("Destination is neither ToolStripMenuItem nor ToolStripSplitButton!");
      }
    }
    
    protected override bool ValidateDestination(object destination)
    {
      return destination != null && (destination is ToolStripSplitButton || destination is ToolStripMenuItem);
    }

    /// <summary>
    /// Filters out other senders and other action Ids before looking at the change type.
    /// </summary>
    public override void ReceiveMessage(IMessageBusAware sender, DataChangedEventArgs e)
    {
      ActionDataLink link = sender as ActionDataLink;
      if (link == null)
      {
        return;
      }
      if (link.Action.Id != Action.Id)
      {
        return;
      }

      switch (e.DataChangedType)
        {
          case DataChangedType.Data:
            {
              foreach (object o in base.Destinations)
              {
                RefreshSplitButton(o);
              }
            }
            break;
          // Synchronises the other destinations with e.Trigger by position: item i of each
          // destination gets the Checked value of the trigger's item i, and every checked item
          // sets that destination's text, tooltip and image. For example, if destinations A and B
          // both list X, Y, Z and Y is chosen on A, B gets Y checked and shows Y's caption. This
          // relies on every destination listing menu items in the same order and count; a shorter
          // list makes Items[index] throw.
          case DataChangedType.Selection:
            {
              foreach (object o in base.Destinations)
              {
                // The trigger itself is skipped, since it already holds the new state.
                if (!object.Equals(o, e.Trigger))
                {
                  ToolStripDropDownItem item = e.Trigger as ToolStripDropDownItem;
                  ToolStripDropDownItem st = o as ToolStripDropDownItem;

                  // The trigger must be a ToolStripDropDownItem, and so must each other
                  // destination. The second check only runs when the trigger has at least one
                  // item.
                  if (item == null)
                  {
                    throw new InvalidOperationException();
                  }
                  for (int index = 0; index < item.DropDown.Items.Count; index++)
                  {
                    if (st == null)
                    {
                      throw new InvalidOperationException();
                    }

                    (st.DropDown.Items[index] as ToolStripMenuItem).Checked = (item.DropDown.Items[index] as ToolStripMenuItem).Checked;
                    // If several items are checked, the last one decides the caption.
                    if ((st.DropDown.Items[index] as ToolStripMenuItem).Checked)
                    {
                      st.Text = st.DropDown.Items[index].Text;
                      st.ToolTipText = st.DropDown.Items[index].ToolTipText;
                      st.Image = st.DropDown.Items[index].Image;
                    }
                  }
                }
              }
              break;
            }
          case DataChangedType.State:
            {
              base.ReceiveMessage(sender, e);
            }
            break;
          case DataChangedType.Parameters:
            break;
        }
    }

    public override string Id
    {
      get
      {
        return "ixvivex.ui.workbench.dataLinks.actionToSplitButton";
      }
    }

    /// <summary>
    /// Rebuilds the drop-down while trying to keep the entry that was checked before.
    /// </summary>
    private void RefreshSplitButton(object destination)
    {
      ToolStripDropDownItem sb = destination as ToolStripDropDownItem;
      if (sb == null)
      {
        throw new ArgumentException();
      }

      // Remember last selected element
      ToolStripMenuItem lastCheckedItem = null;
      // Every item is cast to ToolStripMenuItem, which holds for the items this method adds. If
      // several items are checked, the last one is remembered.
      foreach (ToolStripMenuItem menuItem in sb.DropDown.Items)
      {
        if (menuItem.Checked)
        {
          lastCheckedItem = menuItem;
        }
      }

      // Fill with new items
      sb.DropDown.Items.Clear();
      object[] objects = DataProvider.GetData(GetDataProviderParameters(destination));
      if (objects is IAction[])
      {
        System.Collections.Generic.List<IAction> list = new System.Collections.Generic.List<IAction>(objects as IAction[]);
        list.Sort(ActionDataLink.CompareActionsBySortOrder);

        // checkedSelected ensures at most one action item is checked in this pass. When an earlier
        // choice exists, only a matching action Id can claim it and the action's own State is not
        // consulted; State.Checked counts only when nothing was checked before. For example, a
        // previous choice B and a new list A, B, C gives B; if B is gone, nothing matches and the
        // fallback below checks A.
        bool checkedSelected = false;
        foreach (IAction action in list)
        {
          System.Drawing.Image icon = null;
          // Actions without an IconId get no image; the icon service is only asked for non-empty
          // Ids.
          if (!string.IsNullOrEmpty(action.IconId))
          {
            icon = IconResourceService.GetImage(action.IconId);
          }

          ToolStripMenuItem menuItem = new ToolStripMenuItem(action.Label, icon) { Tag = action };
          if (!checkedSelected)
          {
            if (lastCheckedItem != null)
            {
              if ((lastCheckedItem.Tag as IAction).Id == action.Id)
              {
                menuItem.Checked = true;
                sb.Text = menuItem.Text;
                sb.ToolTipText = menuItem.ToolTipText;
                sb.Image = menuItem.Image;
                checkedSelected = true;
              }
            }
            else if (action.State == State.Checked)
            {
              menuItem.Checked = true;
              sb.Text = menuItem.Text;
              sb.ToolTipText = menuItem.ToolTipText;
              sb.Image = menuItem.Image;
              checkedSelected = true;
            }
          }
          sb.DropDown.Items.Add(menuItem);
        }

        // When nothing matched, the first sorted entry becomes checked and provides the caption.
        // An empty list leaves the caption unchanged.
        if (!checkedSelected && sb.DropDown.Items.Count > 0)
        {
          ToolStripMenuItem item = (ToolStripMenuItem)sb.DropDown.Items[0];
          item.Checked = true;
          sb.Text = item.Text;
          sb.ToolTipText = item.ToolTipText;
          sb.Image = item.Image;
        }
      }
      else
      {
        foreach (object obj in objects)
        {
          ToolStripMenuItem menuItem = new ToolStripMenuItem(obj.ToString());
          sb.DropDown.Items.Add(menuItem);
          menuItem.Tag = obj;

          
          // Objects match the earlier choice by object.Equals on the Tag, with no one-match limit.
          // Several equal objects would all be checked, and the last one sets the caption.
          if (lastCheckedItem != null && object.Equals(obj, lastCheckedItem.Tag))
          {
            menuItem.Checked = true;
            sb.Text = menuItem.Text;
            sb.ToolTipText = menuItem.ToolTipText;
            sb.Image = menuItem.Image;
          }
        }
        // The first entry is only chosen when nothing was checked before. If an earlier choice no
        // longer appears, no item ends up checked and the button keeps its old text, tooltip and
        // image.
        if (lastCheckedItem == null && sb.DropDown.Items.Count>0)
        {
          ToolStripMenuItem item = (ToolStripMenuItem)sb.DropDown.Items[0];
          item.Checked = true;
          sb.Text = item.Text;
          sb.ToolTipText = item.ToolTipText;
          sb.Image = item.Image;
        }
      }
    }
  }
}
