/*
 * Binds one action to checkable tool strip buttons or menu items and keeps their check state and
 * icon in step with the action. Linking attaches click and dispose handlers. When the action's
 * doubleClickEnabled parameter is true, a button also gets a double-click handler, and given a
 * loadable doubleClickIcon, a check-state handler that restores the normal icon. Linking then asks
 * the action service to prepare functional action groups for the destination's context. An
 * EvaluationConditionsChanged message for the same action either runs the group's behavior, which
 * may revert the trigger's check state, or copies the trigger's icon and check state to the other
 * destinations. The image fields and the double-click flag are shared by all destinations of one
 * link.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.CodeAnalysis;
using Ixvivex.Core.Runtime.Contexts;
using Ixvivex.Core.Runtime.DataBinding;
using Ixvivex.Core.Runtime.Parameterization;
using Ixvivex.UI;
using Ixvivex.UI.Actions;
using Ixvivex.UI.Presentation;

namespace Ixvivex.UI.Workbench.Internal
{
	/// <summary>
	///   Creates a link between <see cref="IAction" />s and <see cref="ToolStripButton" />s, or <see cref="ToolStripMenuItem" />s.
	/// </summary>
	[DataLink("ixvivex.ui.workbench.dataLinks.actionToToggleButton", "ixvivex.ui.workbench.internal", typeof(ActionToToggleButtonDataLink))]
	internal partial class ActionToToggleButtonDataLink : ActionToToolStripDataLink
	{
		private readonly IIconResourceService m_IconResourceService;
		/// <summary>
		/// Holds the action's own icon, loaded only when a double-click icon is configured, so
		/// ButtonCheckStateChanged has an image to restore.
		/// </summary>
		private Image m_NormalImage;
		private Image m_DoubleClickImage;
		/// <summary>
		/// True only when the double-click icon loaded. It decides whether the check-state handler
		/// is attached, and later whether it is detached, and each button linked with a
		/// double-click icon overwrites it.
		/// </summary>
		private Boolean m_ChangeImageOnDoubleClick;

		/// <summary>
		///   Creates an instance that listens between the specified <paramref name="actionService" /> and the
		///   <paramref name="statusService" />.
		/// </summary>
		public ActionToToggleButtonDataLink(IActionService actionService, ISelectionService selectionService, IDataBindingService dataBindingService, IContextService contextService, IStatusService statusService, IIconResourceService iconResourceService, ILogProvider logProvider)
			: base(actionService, selectionService, dataBindingService, contextService, statusService, logProvider)
		{
			m_IconResourceService = iconResourceService;
		}

		private void ButtonDisposed(Object sender, EventArgs e)
		{
			base.Unlink(sender);
		}

		/// <inheritdoc />
		protected override void EstablishLink(Object destination)
		{
			if (destination == null)
			{
				throw new ArgumentNullException("destination");
			}

			var toolStripButton = destination as ToolStripButton;
			if (toolStripButton != null)
			{
				// Read from the action's parameters, not the destination's, so every button linked
				// to this action gets the same double-click setup.
				var doubleClickEnabled = Array.Find(Action.Parameters, p => p.Id == "doubleClickEnabled");
				if ((doubleClickEnabled != null) && (doubleClickEnabled.AsBool() == true))
				{
					toolStripButton.DoubleClickEnabled = true;
					toolStripButton.DoubleClick += ButtonDoubleClicked;

					var doubleClickIcon = Array.Find(Action.Parameters, p => p.Id == "doubleClickIcon");
					if ((doubleClickIcon != null) && (!String.IsNullOrEmpty(doubleClickIcon.AsString)))
					{
						m_IconResourceService.TryGetImage(Action.IconId, out m_NormalImage);

						// Only a successful load of the double-click image attaches the
						// check-state handler.
						m_ChangeImageOnDoubleClick = m_IconResourceService.TryGetImage(doubleClickIcon.AsString, out m_DoubleClickImage);
						if (m_ChangeImageOnDoubleClick)
						{
							toolStripButton.CheckStateChanged += ButtonCheckStateChanged;
						}
					}
				}

				toolStripButton.Click += ButtonClicked;
				toolStripButton.Disposed += ButtonDisposed;

				new ToggleButtonActionListenerLink(toolStripButton, Action);
			}
			else
			{
				var menuItem = destination as ToolStripMenuItem;
				// Any destination that isn't a button must be a menu item; anything else fails
				// here with an argument error.
				if (!(destination is ToolStripMenuItem))
				{
					throw new ArgumentException("destination must be a ToolStripButton or ToolStripMenuItem.");
				}

				menuItem.Click += ButtonClicked;
				menuItem.Disposed += ButtonDisposed;

				new ToggleButtonActionListenerLink(menuItem, Action);
			}

			// A context parameter must exist for the destination, since Array.Find returns null
			// otherwise and reading Value throws. Its value is handed to the action service before
			// any EvaluationConditionsChanged message looks up a group.
			IParameter context = Array.Find(GetParametersForDestination(destination), p => p.Id == "context");
			ActionService.InitializeFunctionalActionGroupsForTarget(context.Value);
		}

		private void ButtonCheckStateChanged(Object sender, EventArgs e)
		{
			ToolStripButton toolStripButton = sender as ToolStripButton;

			if (toolStripButton == null)
			{
				return;
			}

			// Only a change to Unchecked restores the icon; Checked and Indeterminate leave it
			// alone.
			if (toolStripButton.CheckState != CheckState.Unchecked)
			{
				return;
			}

			// Every destination gets the normal image, menu items included, not only the button
			// whose state changed.
			foreach (Object o in Destinations)
			{
				(o as ToolStripItem).Image = m_NormalImage;
			}
		}

		/// <inheritdoc />
		protected override void DisestablishLink(Object destination)
		{
			if (destination == null)
			{
				throw new ArgumentNullException("destination");
			}

			ToolStripButton toolStripButton = destination as ToolStripButton;

			if (toolStripButton != null)
			{
				// The same action-parameter test as in EstablishLink, so the double-click handlers
				// removed here match those that were attached.
				var doubleClickEnabled = Array.Find(Action.Parameters, p => p.Id == "doubleClickEnabled");
				if ((doubleClickEnabled != null) && (doubleClickEnabled.AsBool() == true))
				{
					toolStripButton.DoubleClick -= ButtonDoubleClicked;
					if (m_ChangeImageOnDoubleClick)
					{
						toolStripButton.CheckStateChanged -= ButtonCheckStateChanged;
					}
				}

				toolStripButton.Click -= ButtonClicked;
				toolStripButton.Disposed -= ButtonDisposed;
			}
			else
			{
				var menuItem = destination as ToolStripMenuItem;
				if (!(destination is ToolStripMenuItem))
				{
					throw new ArgumentException("destination must be a ToolStripButton or ToolStripMenuItem.");
				}

				menuItem.Click -= ButtonClicked;
				menuItem.Disposed -= ButtonDisposed;
			}
		}

		/// <inheritdoc />
		protected override Boolean ValidateDestination(Object destination)
		{
			return (destination != null) && ((destination is ToolStripMenuItem) ||
			                                 (destination is ToolStripButton));
		}

		/// <inheritdoc />
		public override Boolean CanProvideDefaultDestination
		{
			get { return true; }
		}

		/// <inheritdoc />
		public override Object ProvideDefaultDestination(IParameter[] parameters)
		{
			ToolbarType toolbarType;
			// A missing targetType falls back to Undefined, which, like Menubar, yields a menu
			// item.
			if (!Parameter.TryFindValueForParameter(parameters, "targetType", out toolbarType))
			{
				toolbarType = ToolbarType.Undefined;
			}

			ToolStripItem result;
			if ((toolbarType == ToolbarType.Undefined) || (toolbarType == ToolbarType.Menubar))
			{
				// CheckOnClick makes the control toggle itself on each click, and the starting
				// check mark mirrors whether the action's State is Checked.
				result = new ToolStripMenuItem
				         {
					         CheckOnClick = true,
					         Checked = (Action.State == State.Checked)
				         };
			}
			else
			{
				result = new ToolStripButton
				         {
					         CheckOnClick = true,
					         Checked = (Action.State == State.Checked)
				         };
			}

			return result;
		}

		/// <inheritdoc />
		public override String Id
		{
			get { return "ixvivex.ui.workbench.dataLinks.actionToToggleButton"; }
		}

		/// <inheritdoc />
		[Experimental ]
		public override void ReceiveMessage(IMessageBusAware sender, DataChangedEventArgs e)
		{
			ActionDataLink source = sender as ActionDataLink;
			if (source == null)
			{
				return;
			}

			if (source.Action.Id != Action.Id)
			{
				return;
			}

			// Only EvaluationConditionsChanged does work here; DataAdded, DataChanged and other
			// types are ignored.
			switch (e.DataChangedType)
			{
				case DataChangedType.DataAdded:
					break;

				case DataChangedType.DataChanged:
					break;

				case DataChangedType.EvaluationConditionsChanged:
					// The context comes from the sender link's parameters for e.Trigger and must
					// be present, or reading Value throws.
					var context = Array.Find(source.GetParametersForDestination(e.Trigger), p => p.Id == "context");

					IFunctionalActionGroup functionalActionGroup;
					if (ActionService.TryGetFunctionalActionGroup(Action, context.Value, out functionalActionGroup))
					{
						// The context variable is reused for the owner parameter, so the behavior
						// receives owner, trigger and, if present, icon, but not the context.
						context = Array.Find(source.GetParametersForDestination(e.Trigger), p => p.Id == "owner");
						var icon = Array.Find(e.Parameters, p => p.Id == "icon");
						FunctionalActionGroupBehaviorArguments arguments;
						if (icon != null)
						{
							arguments = new FunctionalActionGroupBehaviorArguments(new[]
								{
									context,
									new Parameter("trigger", e.Trigger), icon
								})
								{
									ExecutingAction = Action,
								};
						}
						else
						{
							arguments = new FunctionalActionGroupBehaviorArguments(new[]
								{
									context,
									new Parameter("trigger", e.Trigger)
								})
								{
									ExecutingAction = Action,
								};	
						}

						functionalActionGroup.Behavior.Apply(arguments);
						// A cancelled execution flips the trigger's check state back and returns
						// before the base class sees the message, e.g. a button that just became
						// checked is unchecked again.
						if (arguments.CancelExecution)
						{
							SetChecked(e.Trigger, !IsChecked(e.Trigger));
							return;
						}
					}
					else
					{
						// With no group, an icon parameter holding an Image goes onto every
						// destination. Each destination other than the trigger also takes the
						// trigger's check state, so all controls of the action agree.
						IParameter destinationImage = Array.Find(e.Parameters, p => p.Id == "icon");
						foreach (Object destination in Destinations)
						{
							if ((destinationImage != null) && 
							    (destinationImage.Value is Image))
							{
								(destination as ToolStripItem).Image = destinationImage.Value as Image;
							}

							if (!Object.Equals(destination, e.Trigger))
							{
								SetChecked(destination, IsChecked(e.Trigger));
							}
						}
					}

					base.ReceiveMessage(sender, e);
					break;

				default:
					break;
			}
		}

		/// <summary>
		/// Returns Checked for menu items and buttons, and false for any other object, including
		/// null.
		/// </summary>
		protected static Boolean IsChecked(Object o)
		{
			if (o is ToolStripMenuItem)
			{
				return (o as ToolStripMenuItem).Checked;
			}

			if (o is ToolStripButton)
			{
				return (o as ToolStripButton).Checked;
			}

			return false;
		}

		/// <summary>
		/// Objects that are neither a menu item nor a button are left untouched.
		/// </summary>
		protected static void SetChecked(Object o, Boolean value)
		{
			if (o is ToolStripMenuItem)
			{
				(o as ToolStripMenuItem).Checked = value;
			}

			if (o is ToolStripButton)
			{
				(o as ToolStripButton).Checked = value;
			}
		}
	}
}
