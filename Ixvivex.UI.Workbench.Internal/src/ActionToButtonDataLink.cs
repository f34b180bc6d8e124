/*
 * Links an action to ToolStripMenuItem or ToolStripButton destinations. ProvideDefaultDestination
 * picks which kind to create from the "targetType" parameter. EstablishLink wires the click and
 * dispose handlers and, for menu items only, sets shortcut keys and fills the drop-down through
 * RefreshMenuItem. That drop-down is built from DataProvider data and the per-destination
 * Parameters. ReceiveMessage reacts only to messages from an ActionDataLink with the same action
 * id: Invalidated rebuilds every drop-down, and Synchronized is forwarded to the base class.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Contexts;
using Ixvivex.Core.Runtime.DataBinding;
using Ixvivex.Core.Runtime.Parameterization;
using Ixvivex.UI.Actions;
using Ixvivex.UI.Internal.Actions;
using Ixvivex.Core.Utilities;

namespace Ixvivex.UI.Workbench.Internal
{
	[DataLink("ixvivex.ui.workbench.dataLinks.actionToButton", "ixvivex.ui.workbench.internal", typeof(ActionToButtonDataLink))]
	internal class ActionToButtonDataLink : ActionToToolStripDataLink
	{
		private readonly IKeyBindingService m_KeyBindingService;
		private readonly IToolbarFactory m_ToolbarFactory;

		public ActionToButtonDataLink(IActionService actionService, ISelectionService selectionService, IDataBindingService dataBindingService, IContextService contextService, IKeyBindingService keyBindingService, IToolbarFactory toolbarFactory, IStatusService statusService, ILogProvider logProvider)
			: base(actionService, selectionService, dataBindingService, contextService, statusService, logProvider)
		{
			m_KeyBindingService = keyBindingService;
			m_ToolbarFactory = toolbarFactory;
		}

		private IKeyBindingService KeyBindingService
		{
			get { return m_KeyBindingService; }
		}

		private IToolbarFactory ToolbarFactory
		{
			get { return m_ToolbarFactory; }
		}

		protected override void EstablishLink(object destination)
		{
			// A destination must already be registered in Destinations before it can be linked;
			// otherwise the call fails instead of wiring handlers to an unknown control.
			if (!Destinations.Contains(destination))
			{
				throw new InvalidOperationException();
			}

			var item = destination as ToolStripMenuItem;
			if (item != null)
			{
				item.Click += DestinationClicked;
				item.Disposed += DestinationDisposed;

				// Key bindings are not maintained by the hosting controls, therefore
				// we need to set them manually here.
				if (KeyBindingService.IsKeyBindingDefined(Action))
				{
					item.ShortcutKeys = KeyBindingService.GetKeys(Action);
					item.ShowShortcutKeys = true;
				}

				RefreshMenuItem(item);
				new ToolStripItemActionListenerLink(item, Action);
				return;
			}

			var button = destination as ToolStripButton;
			if (button != null)
			{
				button.Click += DestinationClicked;
				button.Disposed += DestinationDisposed;

				RefreshMenuItem(item);
				new ToolStripItemActionListenerLink(button, Action);
				return;
			}

			throw new ArgumentException("Destination must be ToolStripButton or ToolStripMenuItem but is " + destination.GetType().FullName);
		}

		public override bool CanProvideDefaultDestination
		{
			get { return true; }
		}


		public override object ProvideDefaultDestination(IParameter[] parameters)
		{
			ToolbarType type;
			// A missing "targetType" parameter falls back to Floating, so without parameters the
			// default destination is a menu item.
			if (!Parameter.TryFindValueForParameter(parameters, "targetType", out type))
			{
				type = ToolbarType.Floating;
			}

			ToolStripItem toolbarItem;
			// Floating and MultiBar produce a drop-down-capable ToolStripMenuItem; any other type,
			// for example Fixed, produces a plain ToolStripButton.
			if (type == ToolbarType.Floating || type == ToolbarType.MultiBar)
			{
				toolbarItem = new ToolStripMenuItem();
			}
			else
			{
				toolbarItem = new ToolStripButton();
			}
			return toolbarItem;
		}

		/// <summary>
		/// Mirrors EstablishLink for both supported types; any other object is ignored here rather
		/// than rejected.
		/// </summary>
		protected override void DisestablishLink(object destination)
		{
			var item = destination as ToolStripMenuItem;
			if (item != null)
			{
				item.Click -= DestinationClicked;
				item.Disposed -= DestinationDisposed;
				return;
			}

			var button = destination as ToolStripButton;
			if (button != null)
			{
				button.Click -= DestinationClicked;
				button.Disposed -= DestinationDisposed;
				return;
			}
		}

		private void DestinationDisposed(object sender, EventArgs e)
		{
			// Disposing a linked control passes it to Unlink, so the link does not outlive the
			// control.
			Unlink(sender);
		}

		protected override bool ValidateDestination(object destination)
		{
			return destination != null && (destination is ToolStripMenuItem || destination is ToolStripButton);
		}

		public override void ReceiveMessage(IMessageBusAware sender, DataChangedEventArgs e)
		{
			var actionToLink = sender as ActionDataLink;
			if (actionToLink == null)
			{
				return;
			}

			// Actions are matched by Id, not by reference, so a message from a different action
			// with its own link is ignored.
			if (actionToLink.Action.Id != Action.Id)
			{
				return;
			}

			switch (e.DataChangedType)
			{
				// RefreshMenuItem returns immediately for buttons, so Invalidated only rebuilds
				// menu-item drop-downs.
				case DataChangedType.Invalidated:
					foreach (object destination in Destinations)
					{
						RefreshMenuItem(destination);
					}
					return;

				case DataChangedType.Synchronized:
					break;

				// Modified and any other change types stop here and are not forwarded.
				default:
					return;
			}

			// Pass on synchronization messages so that containers will receive them as well.
			base.ReceiveMessage(sender, e);
		}

		/// <summary>
		/// Gets the id of this component.
		/// </summary>
		/// <value>The id.</value>
		public override string Id
		{
			get { return "ixvivex.ui.workbench.dataLinks.actionToButton"; }
		}

		private void RefreshMenuItem(object destination)
		{
			var dropDownButton = destination as ToolStripMenuItem;
			if (dropDownButton == null)
			{
				return;
			}

			// The drop-down is cleared first, so each refresh replaces the previous children
			// instead of appending to them.
			dropDownButton.DropDownItems.Clear();

			// Get the data making the buttons.
			object[] data = DataProvider.GetData(GetDataProviderParameters(destination));
			// An IAction[] result becomes sorted toolbar items built by the factory; any other
			// array becomes one menu item per object, labelled with ToString and carrying the
			// object in Tag.
			if (data is IAction[])
			{
				// Sort the actions.
				var actions = new List<IAction>((data as IAction[]) ?? new IAction[0]);
				actions.Sort(ActionDataLink.CompareActionsBySortOrder);

				// Create the buttons.
				foreach (IAction action in actions)
				{
					// Get the context parameter from the buttons action parameter (which is the one used to create the buttons!).
					object context;
					// The return value of the lookup is ignored, so a missing "context" or "owner"
					// parameter still reaches CreateToolbarItem as whatever the lookup leaves in
					// the variable.
					Parameter.TryFindValueForParameter(Parameters[dropDownButton], "context", out context);

					// Get the owner parameter form the buttons action parameter (which is the one used to create the buttons!).
					ToolStrip owner;
					Parameter.TryFindValueForParameter(Parameters[dropDownButton], "owner", out owner);

					// Children are always created as Floating items, whatever type the parent
					// destination was made for.
					dropDownButton.DropDownItems.Add(ToolbarFactory.CreateToolbarItem(action, context, ToolbarType.Floating, owner));
				}
			}
			else
			{
				// Simple data; e.g. as is required by parameters of ActionConfiguration instances.
				foreach (object o in data)
				{
					ToolStripItem menuItem = new ToolStripMenuItem(o.ToString())
					{
						Tag = o
					};
					dropDownButton.DropDownItems.Add(menuItem);
				}
			}
		}
	}
}
