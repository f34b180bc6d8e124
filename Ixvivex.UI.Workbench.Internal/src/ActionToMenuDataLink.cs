/*
 * Binds an action's data to a ToolStripMenuItem by filling its submenu. Actions are sorted and
 * turned into items by the toolbar factory, while other provided objects become child menu items
 * that, when clicked, execute the linked action with that object as the selection. Only
 * data-change messages for the same action trigger a rebuild; selection, state and parameter
 * changes are ignored. Disposing the menu item unlinks it, and the default destination is always a
 * new ToolStripMenuItem.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Contexts;
using Ixvivex.Core.Runtime.DataBinding;
using Ixvivex.Core.Runtime.Parameterization;
using Ixvivex.UI.Actions;

namespace Ixvivex.UI.Workbench.Internal
{
  [DataLink ("ixvivex.ui.workbench.dataLinks.actionToMenu", "ixvivex.ui.workbench.internal", typeof (ActionToMenuDataLink))]
  class ActionToMenuDataLink : ActionToToolStripDataLink
  {
    /// <summary>
    /// Creates the child items for provided actions.
    /// </summary>
    private readonly IToolbarFactory m_ToolbarFactory;

    public ActionToMenuDataLink (IActionService actionService, ISelectionService selectionService, IDataBindingService dataBindingService, IToolbarFactory toolbarFactory, IStatusService statusService, IContextService contextService, ILogProvider logProvider) : 
      base (actionService, selectionService, dataBindingService, contextService, statusService, logProvider)
    {
      m_ToolbarFactory = toolbarFactory;
    }

    private IToolbarFactory ToolbarFactory
    {
      get { return m_ToolbarFactory; }
    }
  
    /// <summary>
    /// Only ToolStripMenuItem is accepted, matching ValidateDestination. The Disposed handler is
    /// attached before the first refresh and is the only handler DisestablishLink removes.
    /// </summary>
    protected override void EstablishLink (object destination)
    {
      ToolStripMenuItem menuItem = destination as ToolStripMenuItem;
      if (menuItem == null)
      {
        throw new ArgumentException ("Currently just ToolStripMenuItems are supported.");
      }
      menuItem.Disposed += MenuItemDisposed;

      RefreshMenuItem (menuItem);

      ToolStripItemActionListenerLink link = new ToolStripItemActionListenerLink (menuItem, Action);
    }

    public override bool CanProvideDefaultDestination
    {
      get { return true; }
    }

    public override object ProvideDefaultDestination (IParameter[] parameters)
    {
      return new ToolStripMenuItem();
    }

    protected override void DisestablishLink (object destination)
    {
      ToolStripMenuItem item = destination as ToolStripMenuItem;
      if (!(destination is ToolStripMenuItem))
      {
        throw new ArgumentException();
      }

      item.Disposed -= MenuItemDisposed;
    }

    private void MenuItemDisposed (object sender, EventArgs e)
    {
      Unlink (sender);
    }

    protected override bool ValidateDestination (object destination)
    {
      return destination != null && (destination is ToolStripMenuItem);
    }

    /// <summary>
    /// Checks the type and delegates; the rebuilding itself happens in OnRefreshMenuItem.
    /// </summary>
    private void RefreshMenuItem (object destination)
    {
      ToolStripMenuItem item = destination as ToolStripMenuItem;
      if (item == null)
      {
        throw new ArgumentException();
      }

      this.OnRefreshMenuItem (item);
    }

    private void OnRefreshMenuItem (ToolStripMenuItem item)
    {
      // Clearing first makes each refresh a full rebuild: existing children are discarded, not
      // merged with the new data.
      item.DropDownItems.Clear ();
      object[] objects = DataProvider.GetData (GetDataProviderParameters (item));
      // This is a runtime array-type test, so only an array created as IAction[] or a derived
      // element type takes the action branch.
      if (objects is IAction[])
      {
        List<IAction> list = new List<IAction> (objects as IAction[]);
        list.Sort (ActionDataLink.CompareActionsBySortOrder);
        foreach (IAction action in list)
        {
          IParameter param = Array.Find (Parameters[item], delegate (IParameter p) 
          {
            return p.Id == "context";
          });

          // A missing 'context' parameter is reported as a configuration error. 'owner' is still
          // required, because a missing one throws when its Value is read.
          if (param == null)
          {
            throw new PlatformConfigurationException ("Parameter 'context' missing!");
          }

          // The type defaults to Unspecified. Only a value already typed as ToolbarType overrides
          // it, via Enum.Parse of its string form.
          ToolbarType targetType = ToolbarType.Unspecified;

          IParameter target = Array.Find (Parameters[item], delegate (IParameter p)
          {
            return p.Id == "targetType";
          });
          if (target != null && target.Value is ToolbarType)
          {
            targetType = (ToolbarType)Enum.Parse (typeof (ToolbarType), target.AsNonEmptyString ());
          }

          IParameter owner = Array.Find (Parameters[item], delegate (IParameter p)
          {
            return p.Id == "owner";
          });

          item.DropDownItems.Add (this.ToolbarFactory.CreateToolbarItem (action, param.Value, targetType, owner.Value as ToolStrip));
        }
      }
      else
      {
        // Each plain object gets its own menu item, with the object in Tag and a Click handler, so
        // that OnChildClick can run the link's action for it.
        foreach (object obj in objects)
        {
          ToolStripItem menuItem = new ToolStripMenuItem (obj.ToString ()) { Tag = obj };
          menuItem.Click += OnChildClick;
          item.DropDownItems.Add (menuItem);
        }
      }
    }

    /// <summary>
    /// Focuses the parent item first, then runs the link's action. It passes a fresh context named
    /// after this link, the active contexts, and a single selection parameter built from the
    /// clicked item's Tag.
    /// </summary>
    private void OnChildClick (object sender, EventArgs e)
    {
      FocusParentItem (sender);

      // The sender is expected to be a ToolStripItem; this handler is only attached to items
      // created in OnRefreshMenuItem.
      object tag = (sender as ToolStripItem).Tag;
      Action.Execute (new ActionExecutionArguments (this, new Context ("Action Menu Data Link", ContextService), ContextService.ActiveContexts, new IParameter[] { ObjectSelection.CreateSelectionParameter (tag) }));
    }

    /// <summary>
    /// Ignores other senders and other action Ids. Unlike the drop-down and split-button links,
    /// State messages are not forwarded to the base class here.
    /// </summary>
    public override void ReceiveMessage (IMessageBusAware sender, DataChangedEventArgs e)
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
            foreach (object o in Destinations)
            {
              this.RefreshMenuItem (o);
            }
            break;
          }
        case DataChangedType.Selection:
        case DataChangedType.State:
        case DataChangedType.Parameters:
          break;
      }
    }

    public override string Id
    {
      get
      {
        return "ixvivex.ui.workbench.dataLinks.actionToMenu";
      }
    }
  }
}
