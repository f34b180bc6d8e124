/*
 * Binds one action to split buttons or menu items whose drop-down lists the data returned by the
 * link's data provider. EstablishLink accepts either control type, attaches click, drop-down-click
 * and dispose handlers, and fills the drop-down at once. DisestablishLink detaches those handlers
 * again. When another action link for the same action id reports DataChanged, every destination's
 * drop-down is rebuilt, and EvaluationConditionsChanged is passed to the base class. Action data
 * become toolbar-factory items in sort order, and any other data become text entries tagged with
 * their object.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Contexts;
using Ixvivex.Core.Runtime.DataBinding;
using Ixvivex.Core.Runtime.Parameterization;
using Ixvivex.UI;
using Ixvivex.UI.Actions;
using Ixvivex.UI.Presentation;

namespace Ixvivex.UI.Workbench.Internal
{
	/// <summary>
	///   <see cref="DataLink" /> implementation for linking <see cref="IAction" />s to <see cref="ToolStripSplitButton" />s or <see cref="ToolStripMenuItem" />s.
	/// </summary>
	[DataLink("ixvivex.ui.workbench.dataLinks.actionToSplitDropDownButton", "ixvivex.ui.workbench.internal", typeof(ActionToSplitDropDownButtonDataLink))]
	internal partial class ActionToSplitDropDownButtonDataLink : ActionToToolStripDataLink
	{
		/// <summary>
		/// Used only to build drop-down entries when the data are actions; set once in the
		/// constructor.
		/// </summary>
		private readonly IToolbarFactory m_ToolbarFactory;

		/// <summary>
		///   Creates a new instance.
		/// </summary>
		public ActionToSplitDropDownButtonDataLink(IActionService actionService, ISelectionService selectionService, IDataBindingService dataBindingService, IContextService contextService, IToolbarFactory toolbarFactory, IStatusService statusService, ILogProvider logProvider)
			: base(actionService, selectionService, dataBindingService, contextService, statusService, logProvider)
		{
			m_ToolbarFactory = toolbarFactory;
		}

		private IToolbarFactory ToolbarFactory
		{
			get { return m_ToolbarFactory; }
		}

		/// <inheritdoc />
		protected override void EstablishLink(Object destination)
		{
			// Null is rejected before the type tests, so the caller gets a null-argument error
			// rather than the type error further down.
			if (destination == null)
			{
				throw new ArgumentNullException("destination");
			}

			// A menu item raises Click, but a split button's ButtonClick fires only for its button
			// part, so pressing the arrow opens the list without reaching DropDownButtonClick.
			if (destination is ToolStripMenuItem)
			{
				var menuItem = destination as ToolStripMenuItem;
				menuItem.DropDownItemClicked += DropDownItemClicked;
				menuItem.Click += DropDownButtonClick;
				menuItem.Disposed += DropDownButtonDisposed;
				new ToolStripItemActionListenerLink(menuItem, Action);
			}
			else if (destination is ToolStripSplitButton)
			{
				var toolStripSplitButton = destination as ToolStripSplitButton;
				toolStripSplitButton.DropDownItemClicked += DropDownItemClicked;
				toolStripSplitButton.ButtonClick += DropDownButtonClick;
				toolStripSplitButton.Disposed += DropDownButtonDisposed;
				new ToolStripItemActionListenerLink(toolStripSplitButton, Action);
			}
			else
			{
				throw new InvalidOperationException("Destination is neither ToolStripMenuItem nor ToolStripSplitButton!");
			}

			// Filling the list here means the drop-down has content before any DataChanged message
			// arrives.
			RefreshDropDownButton(destination);
		}

		/// <inheritdoc />
		public override Boolean CanProvideDefaultDestination
		{
			get { return true; }
		}

		private void DropDownButtonDisposed(Object sender, EventArgs e)
		{
			base.Unlink(sender);
		}

		/// <inheritdoc />
		public override Object ProvideDefaultDestination(IParameter[] parameters)
		{
			var targetType = ToolbarType.Undefined;
			// Only a targetType parameter whose value is already a ToolbarType counts, and it is
			// then parsed from its string form. A missing parameter or any other value type leaves
			// Undefined.
			IParameter target = Array.Find(parameters, p => p.Id == "targetType");
			if ((target != null) && (target.Value is ToolbarType))
			{
				targetType = (ToolbarType) Enum.Parse(typeof (ToolbarType), target.AsNonEmptyString());
			}

			// Undefined and Menubar both give a menu item, so without targetType the default is a
			// menu entry. Every other toolbar type gives a split button.
			if ((targetType == ToolbarType.Undefined) || (targetType == ToolbarType.Menubar))
			{
				return new ToolStripMenuItem
				       {
					       AllowDrop = true
				       };
			}

			return new ToolStripSplitButton();
		}

		/// <inheritdoc />
		protected override void DisestablishLink(Object destination)
		{
			ToolStripDropDownItem target = destination as ToolStripDropDownItem;
			// Any ToolStripDropDownItem passes this check, a wider set than ValidateDestination
			// accepts.
			if (!(destination is ToolStripDropDownItem))
			{
				throw new ArgumentException();
			}

			target.DropDownItemClicked -= DropDownItemClicked;
			target.Disposed -= DropDownButtonDisposed;
			// Click and ButtonClick are both removed, and removing a handler that was never
			// attached does nothing, so this one path serves both control types.
			target.Click -= DropDownButtonClick;

			var toolStripSplitButton = target as ToolStripSplitButton;
			if (toolStripSplitButton != null)
			{
				toolStripSplitButton.ButtonClick -= DropDownButtonClick;
			}
		}

		/// <inheritdoc />
		protected override Boolean ValidateDestination(Object destination)
		{
			return (destination != null) && ((destination is ToolStripSplitButton) ||
			                                 (destination is ToolStripMenuItem));
		}

		/// <inheritdoc />
		public override void ReceiveMessage(IMessageBusAware sender, DataChangedEventArgs e)
		{
			// Senders that aren't action links, or whose action id differs from this link's, are
			// ignored.
			ActionDataLink source = sender as ActionDataLink;
			if (source == null)
			{
				return;
			}

			if (source.Action.Id != Action.Id)
			{
				return;
			}

			// Only DataChanged rebuilds the drop-downs here; DataAdded and unknown types do
			// nothing.
			switch (e.DataChangedType)
			{
				case DataChangedType.DataAdded:
					break;

				case DataChangedType.DataChanged:
					foreach (Object o in Destinations)
					{
						this.RefreshDropDownButton(o);
					}
					break;

				case DataChangedType.EvaluationConditionsChanged:
					base.ReceiveMessage(sender, e);
					break;

				default:
					break;
			}
		}

		/// <inheritdoc />
		public override String Id
		{
			get { return "ixvivex.ui.workbench.dataLinks.actionToSplitDropDownButton"; }
		}

		private void RefreshDropDownButton(Object destination)
		{
			ToolStripDropDownItem dropDownButton = destination as ToolStripDropDownItem;
			if (dropDownButton == null)
			{
				throw new ArgumentException();
			}

			// Layout is suspended while the list is cleared and refilled, then resumed with an
			// immediate layout pass.
			dropDownButton.DropDown.SuspendLayout();

			dropDownButton.DropDown.Items.Clear();

			// The data are fetched with parameters built for this particular destination.
			Object[] items = DataProvider.GetData(GetDataProviderParameters(destination));

			// The test is on the array's runtime type: only an IAction[] array takes this branch,
			// while an object[] that holds actions gets text entries.
			if (items is IAction[])
			{
				var list = new List<IAction>(items as IAction[]);
				list.Sort(ActionDataLink.CompareActionsBySortOrder);

				foreach (IAction action in list)
				{
					// The context and owner parameters must exist for this destination, or reading
					// Value throws. An owner that isn't a ToolStrip is passed as null, and the
					// target type is always Undefined.
					var context = Array.Find(Parameters[destination], p => p.Id == "context");

					var owner = Array.Find(Parameters[destination], p => p.Id == "owner");

					dropDownButton.DropDown.Items.Add(ToolbarFactory.CreateToolbarItem(action, context.Value, ToolbarType.Undefined, owner.Value as ToolStrip));
				}
			}
			else
			{
				foreach (Object item in items)
				{
					// Each entry shows the object's ToString text and keeps the object itself in
					// Tag, e.g. the data item 42 appears as "42" with Tag 42.
					dropDownButton.DropDown.Items.Add(item.ToString()).Tag = item;
				}
			}

			dropDownButton.DropDown.ResumeLayout(true);
		}
	}
}
