/*
 * Binds an action's data to a drop-down button or menu item. When linked, the destination's
 * drop-down is filled from the data provider: actions become toolbar items built by the toolbar
 * factory, and any other objects become plain text entries tagged with the object. Data-change
 * messages for the same action rebuild every linked destination, state changes go to the base
 * class, and disposing a destination unlinks it. The default destination is a menu item for
 * unspecified or context-menu targets and a drop-down button otherwise.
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
  [DataLink("ixvivex.ui.workbench.dataLinks.actionToDropDownButton", "ixvivex.ui.workbench.internal", typeof(ActionToDropDownButtonDataLink))]
  class ActionToDropDownButtonDataLink : ActionToToolStripDataLink
  {
    /// <summary>
    /// Turns each provided action into a drop-down entry during a refresh.
    /// </summary>
    private readonly IToolbarFactory m_ToolbarFactory;

    public ActionToDropDownButtonDataLink(IActionService actionService, ISelectionService selectionService, IDataBindingService dataBindingService, IContextService contextService, IToolbarFactory toolbarFactory, IStatusService statusService, ILogProvider logProvider) :
      base(actionService, selectionService, dataBindingService, contextService, statusService, logProvider)
    {
      m_ToolbarFactory = toolbarFactory;
    }

    private IToolbarFactory ToolbarFactory
    {
      get { return m_ToolbarFactory; }
    }

    /// <summary>
    /// Accepts any ToolStripDropDownItem and throws ArgumentException otherwise. Both handlers are
    /// attached before the first refresh, and DisestablishLink must detach the same two handlers.
    /// </summary>
    protected override void EstablishLink(object destination)
    {
      ToolStripDropDownItem item = destination as ToolStripDropDownItem;
      if (item == null)
      {
        throw new ArgumentException();
      }

      item.DropDownItemClicked += DropDownItemClicked;
      item.Disposed += DropDownButtonDisposed;

      RefreshDropDownButton(destination);

      ToolStripItemActionListenerLink link = new ToolStripItemActionListenerLink(item, Action);
    }

    public override bool CanProvideDefaultDestination
    {
      get { return true; }
    }

    private void DropDownButtonDisposed(object sender, EventArgs e)
    {
      Unlink(sender);
    }

    /// <summary>
    /// Only a 'targetType' parameter whose value is already a ToolbarType changes the result, and
    /// that value is round-tripped through its string form by Enum.Parse. No parameter, Unspecified
    /// or ContextMenu yields a ToolStripMenuItem with AllowDrop set, and any other ToolbarType
    /// yields a ToolStripDropDownButton. A null array makes Array.Find throw ArgumentNullException.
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
        return new ToolStripDropDownButton();
      }
    }

    protected override void DisestablishLink(object destination)
    {
      ToolStripDropDownItem dropDownButton = destination as ToolStripDropDownItem;
      if (!(destination is ToolStripDropDownItem))
      {
        throw new ArgumentException();
      }

      dropDownButton.DropDownItemClicked -= DropDownItemClicked;
      dropDownButton.Disposed -= DropDownButtonDisposed;
    }

    /// <summary>
    /// This is narrower than EstablishLink: only drop-down buttons and menu items pass, so other
    /// ToolStripDropDownItem kinds such as split buttons are rejected here.
    /// </summary>
    protected override bool ValidateDestination(object destination)
    {
      return destination != null && (destination is ToolStripDropDownButton || destination is ToolStripMenuItem);
    }

    /// <summary>
    /// Messages are ignored unless they come from an ActionDataLink for the same action Id.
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
        // New data rebuilds every linked destination, not just the one the sender refers to.
        case DataChangedType.Data:
          {
            foreach (object o in Destinations)
            {
              RefreshDropDownButton(o);
            }
          }
          break;
        // State changes are left to the base class handling.
        case DataChangedType.State:
          { 
            base.ReceiveMessage(sender, e);
          }
          break;
        // Parameter and selection changes cause no rebuild here.
        case DataChangedType.Parameters:
        case DataChangedType.Selection:
          break;
      }
    }

    public override string Id
    {
      get
      {
        return "ixvivex.ui.workbench.dataLinks.actionToDropDownButton";
      }
    }

    /// <summary>
    /// Clears and refills the drop-down between SuspendLayout and ResumeLayout(true), so the items
    /// are laid out once at the end instead of after each Add.
    /// </summary>
    private void RefreshDropDownButton(object destination)
    {
      ToolStripDropDownItem dropDownButton = destination as ToolStripDropDownItem;
      if (dropDownButton == null)
      {
        throw new ArgumentException();
      }

      dropDownButton.DropDown.SuspendLayout();
      dropDownButton.DropDown.Items.Clear();
      
      object[] objects = DataProvider.GetData(this.GetDataProviderParameters(destination));
      // This tests the array's runtime type. An object[] that merely holds actions fails it, and
      // its entries fall through to the text branch.
      if (objects is IAction[])
      {
        System.Collections.Generic.List<IAction> list = new System.Collections.Generic.List<IAction>(objects as IAction[]);
        list.Sort(ActionDataLink.CompareActionsBySortOrder);
        foreach (IAction action in list)
        {
          // The destination must carry both 'context' and 'owner' parameters; if either is absent,
          // reading its Value throws a NullReferenceException. Items are always created with
          // ToolbarType.Unspecified.
          IParameter param = Array.Find(Parameters[dropDownButton], delegate(IParameter p)
          {
            return p.Id == "context";
          });

          IParameter targetType = Array.Find(Parameters[destination], delegate(IParameter p)
          {
            return p.Id == "owner";
          });

          dropDownButton.DropDown.Items.Add(ToolbarFactory.CreateToolbarItem(action, param.Value, ToolbarType.Unspecified, targetType.Value as ToolStrip));
        }
      }
      else
      {
        foreach (object obj in objects)
        {
          // Non-action data becomes a text entry whose Tag keeps the source object, so the object
          // can be recovered from the clicked entry.
          dropDownButton.DropDown.Items.Add(obj.ToString()).Tag = obj;
        }
      }

      dropDownButton.DropDown.ResumeLayout(true);
    }
  }
}
