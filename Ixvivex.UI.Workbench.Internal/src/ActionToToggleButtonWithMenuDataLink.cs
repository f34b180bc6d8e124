/*
 * Extends the toggle-button link so that a linked menu item also gets a submenu filled from the
 * link's data provider. After the base linking, and again on each DataChanged message for the same
 * action, menu-item destinations have their submenu rebuilt, while buttons are skipped. Action
 * data become toolbar-factory items in sort order. Other data become text items, and clicking one
 * runs the action with that item's object as the selection. Default destinations are made without
 * CheckOnClick. EvaluationConditionsChanged runs the same group-or-sync steps here before being
 * passed to the toggle-button base.
 */
using System;
using System.Windows.Forms;
using Ixvivex.Core.Runtime.Contexts;
using Ixvivex.Core.Runtime.DataBinding;
using Ixvivex.Core.Runtime.Parameterization;
using Ixvivex.Core.Runtime;
using Ixvivex.UI;
using Ixvivex.UI.Actions;
using Ixvivex.UI.Presentation;
using System.Drawing;

namespace Ixvivex.UI.Workbench.Internal
{
	/// <summary>
	/// Keeps the toggle behavior of its base and adds submenu content. The toolbar factory is held
	/// in this class's own field.
	/// </summary>
	[DataLink("ixvivex.ui.workbench.dataLinks.actionToToggleButton.withMenu", "ixvivex.ui.workbench.internal", typeof(ActionToToggleButtonWithMenuDataLink))]
	internal class ActionToToggleButtonWithMenuDataLink : ActionToToggleButtonDataLink
	{
		#region Construction

		/// <summary>
		///   Initializes a new instance of the <see cref="ActionToToggleButtonWithMenuDataLink" /> class.
		/// </summary>
		public ActionToToggleButtonWithMenuDataLink(IActionService actionService, ISelectionService selectionService, IDataBindingService dataBindingService, IContextService contextService, IStatusService statusService, IIconResourceService iconResourceService, ILogProvider logProvider, IToolbarFactory toolbarFactory)
			: base(actionService, selectionService, dataBindingService, contextService, statusService, iconResourceService, logProvider)
		{
			m_ToolbarFactory = toolbarFactory;
		}

		#endregion

		protected override void EstablishLink(Object destination)
		{
			// Base linking runs first, so handlers and the context preparation exist before the
			// submenu is filled.
			base.EstablishLink(destination);

			RefreshMenuItem(destination);
		}

		public override Object ProvideDefaultDestination(IParameter[] parameters)
		{
			ToolbarType targetType = ToolbarType.Undefined;

			// The out parameter overwrites the initial Undefined, so the value is set again when
			// no targetType is found.
			if (!Parameter.TryFindValueForParameter(parameters, "targetType", out targetType))
			{
				targetType = ToolbarType.Undefined;
			}

			ToolStripItem result;
			if ((targetType == ToolbarType.Undefined) || (targetType == ToolbarType.Menubar))
			{
				// No CheckOnClick here, unlike the base default, so a click doesn't flip the check
				// mark by itself.
				result = new ToolStripMenuItem
				         {
					         Checked = (Action.State == State.Checked)
				         };
			}
			else
			{
				result = new ToolStripButton
				         {
					         Checked = (Action.State == State.Checked)
				         };
			}

			return result;
		}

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

			switch (e.DataChangedType)
			{
				case DataChangedType.DataAdded:
					break;

				// Rebuilds the submenu of every destination; RefreshMenuItem skips any destination
				// that isn't a menu item.
				case DataChangedType.DataChanged:
					foreach (Object o in Destinations)
					{
						this.RefreshMenuItem(o);
					}
					break;

				case DataChangedType.EvaluationConditionsChanged:
					IParameter context = Array.Find(source.GetParametersForDestination(e.Trigger), p => p.Id == "context");

					IFunctionalActionGroup functionalActionGroup;
					if (ActionService.TryGetFunctionalActionGroup(Action, context.Value, out functionalActionGroup))
					{
						// The context variable is reused for the owner parameter, so the behavior
						// gets owner, trigger and, when present, icon.
						context = Array.Find(source.GetParametersForDestination(e.Trigger), p => p.Id == "owner");

						var icon = Array.Find(e.Parameters, p => p.Id == "icon");
						FunctionalActionGroupBehaviorArguments arguments;
						if (icon != null)
						{
							arguments = new FunctionalActionGroupBehaviorArguments(new[]
						                                                                       {
							                                                                       context, new Parameter("trigger", e.Trigger), icon
						                                                                       })
						            {
							            ExecutingAction = Action
						            };
						}
						else
						{
							arguments = new FunctionalActionGroupBehaviorArguments(new[]
						                                                                       {
							                                                                       context, new Parameter("trigger", e.Trigger)
						                                                                       })
						            {
							            ExecutingAction = Action
						            };	
						}

						functionalActionGroup.Behavior.Apply(arguments);
						if (arguments.CancelExecution)
						{
							// A cancelled execution reverts the trigger's check state and returns
							// without calling the base class.
							SetChecked(e.Trigger, !IsChecked(e.Trigger));
							return;
						}
					}
					else
					{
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

					// Reached unless execution was cancelled, and the toggle-button base then runs
					// its own EvaluationConditionsChanged handling on the same message.
					base.ReceiveMessage(sender, e);
					break;

				default:
					break;
			}
		}

		private void RefreshMenuItem(Object destination)
		{
			// Buttons and other non-menu destinations are skipped silently rather than rejected.
			ToolStripMenuItem toolStripMenuItem = destination as ToolStripMenuItem;
			if (toolStripMenuItem == null)
			{
				return;
			}

			OnRefreshMenuItem(toolStripMenuItem);
		}

		private void OnRefreshMenuItem(ToolStripMenuItem item)
		{
			// The old entries are cleared first, so each refresh replaces the submenu instead of
			// appending to it.
			item.DropDownItems.Clear();

			Object[] data = DataProvider.GetData(GetDataProviderParameters(item));

			if (data is IAction[])
			{
				var list = new System.Collections.Generic.List<IAction>(data as IAction[]);
				list.Sort(ActionDataLink.CompareActionsBySortOrder);

				foreach (IAction action in list)
				{
					// A missing context parameter is reported as a configuration error. A
					// targetType whose value is a ToolbarType is passed on to the factory, and any
					// other value leaves Undefined.
					var context = System.Array.Find(Parameters[item], p => (p.Id == "context"));
					if (context == null)
					{
						throw new PlatformConfigurationException("Parameter 'context' missing!");
					}

					ToolbarType targetType = ToolbarType.Undefined;
					var target = Array.Find(Parameters[item], p => p.Id == "targetType");
					if ((target != null) && (target.Value is ToolbarType))
					{
						targetType = (ToolbarType) Enum.Parse(typeof (ToolbarType), target.AsNonEmptyString());
					}

					// The owner parameter must exist, or reading Value throws. A value that isn't
					// a ToolStrip reaches the factory as null.
					var owner = Array.Find(Parameters[item], p => p.Id == "owner");

					item.DropDownItems.Add(m_ToolbarFactory.CreateToolbarItem(action, context.Value, targetType, owner.Value as ToolStrip));
				}
			}
			else
			{
				foreach (Object o in data)
				{
					// Each text entry shows the object's ToString text and keeps the object in Tag
					// for OnChildClick.
					ToolStripItem subItem = new ToolStripMenuItem(o.ToString())
					                        {
						                        Tag = o
					                        };
					subItem.Click += OnChildClick;
					item.DropDownItems.Add(subItem);
				}
			}
		}

		/// <summary>
		/// Executes the action with a fresh context, the currently active contexts and one
		/// selection parameter built from the clicked entry's Tag, e.g. clicking the entry for
		/// object X runs the action with X selected.
		/// </summary>
		private void OnChildClick(Object sender, EventArgs e)
		{
			Object tag = (sender as ToolStripItem).Tag;

			Action.Execute(
				new ActionExecutionArguments(this, new Context("Action Menu Data Link", ContextService), ContextService.ActiveContexts,
				                             new IParameter[]
				                             {
					                             ObjectSelection.CreateSelectionParameter(tag)
				                             }
				               )
				);
		}

		/// <summary>
		/// Set once in the constructor and used only to build submenu entries for action data.
		/// </summary>
		private readonly IToolbarFactory m_ToolbarFactory;
	}
}
