using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.DataBinding;
using Ixvivex.Core.Runtime.Parameterization;
using Ixvivex.UI.Actions;
using Ixvivex.Core.Utilities;

namespace Ixvivex.UI.Workbench.Internal
{
	[DataLink("ixvivex.ui.workbench.dataLinks.actionToComboBox", "ixvivex.ui.workbench.internal", typeof(ActionToComboBoxDataLink))]
	internal class ActionToComboBoxDataLink : ActionToToolStripDataLink
	{
		public ActionToComboBoxDataLink(IActionService actionService, ISelectionService selectionService, IDataBindingService dataBindingService, Ixvivex.Core.Runtime.Contexts.IContextService contextService, IStatusService statusService, ILogProvider logProvider)
			: base(actionService, selectionService, dataBindingService, contextService, statusService, logProvider)
		{
		}

		/// <summary>
		/// Anything that is not a ToolStripComboBox throws. The list is filled before the listener
		/// link is created.
		/// </summary>
		protected override void EstablishLink(object destination)
		{
			var combo = destination as ToolStripComboBox;
			if (!(destination is ToolStripComboBox))
			{
				throw new ArgumentException("destination");
			}

			combo.SelectedIndexChanged += SelectedIndexChanged;
			combo.Disposed += ComboBoxDisposed;

			RefreshComboBox(destination);

			new ToolStripItemActionListenerLink(combo, Action);
		}

		public override bool CanProvideDefaultDestination
		{
			get { return true; }
		}

		public override object ProvideDefaultDestination(IParameter[] parameters)
		{
			int width;
			IParameter parameter;
			// The width is used only if it parses as an invariant-culture integer, e.g. "120"
			// gives a width of 120. Otherwise the default size applies. DropDownList allows no
			// free text entry.
			if (Action.TryGetParameter("width", out parameter) && int.TryParse(parameter.AsString, NumberStyles.Integer, CultureInfo.InvariantCulture, out width))
			{
				return new ToolStripComboBox
				{
					DropDownStyle = ComboBoxStyle.DropDownList,
					Size = new Size(width, 0)
				};
			}
			return new ToolStripComboBox
			{
				DropDownStyle = ComboBoxStyle.DropDownList
			};
		}

		protected override void DisestablishLink(object destination)
		{
			var combo = destination as ToolStripComboBox;
			if (!(destination is ToolStripComboBox))
			{
				throw new ArgumentException("destination");
			}

			combo.SelectedIndexChanged -= SelectedIndexChanged;
			combo.Disposed -= ComboBoxDisposed;
		}

		private void ComboBoxDisposed(object sender, EventArgs e)
		{
			Unlink(sender);
		}

		/// <summary>
		/// The selected entry's Tag decides the payload. An IAction is sent as the "action"
		/// parameter. Anything else, including null when nothing is selected, is sent as
		/// "actionData".
		/// </summary>
		private void SelectedIndexChanged(object sender, EventArgs e)
		{
			var item = sender as ToolStripComboBox;
			if (item == null)
			{
				return;
			}

			// Note: These checks are done provide interoperability between all known DataLinks. However there is no 
			// guarantee that all existing DataLink implementations can readily be used in combination with each other, e.g.,
			// strictly speaking it is not known what the implementation expects as a value for a certain key (which is
			// unknown, too). 
			IParameter dataParameter;
			var selectedItem = item.SelectedItem as ToolStripMenuItem;
			object tag = selectedItem != null ? selectedItem.Tag : null;
			var action = tag as IAction;
			if (action != null)
			{
				dataParameter = CreateParameter(action);
			}
			else
			{
				dataParameter = CreateParameter(tag);
			}

			// Provide interoperability with other parts of Ixvivex, e.g., the context service should know when the user wants to change
			// the context item. Also the business service should be notified if a business action's actionData was changed.
			ActionToToolStripDataLink.FocusParentItem(sender);
			// Modified is sent before Synchronized, so receivers that update their selection on
			// Modified do so before Synchronized is passed on to containers.
			MessageBus.SendMessage(this, CreateDataChangedEventArgs(sender, dataParameter, DataChangedType.Modified));
			MessageBus.SendMessage(this, CreateDataChangedEventArgs(sender, dataParameter, DataChangedType.Synchronized));
		}

		private IParameter CreateParameter(object actionData)
		{
			return new Parameter("actionData", actionData);
		}

		private IParameter CreateParameter(IAction action)
		{
			return new Parameter("action", action);
		}

		private DataChangedEventArgs CreateDataChangedEventArgs(object sender, IParameter parameter, DataChangedType dataChangedType)
		{
			return new DataChangedEventArgs(sender, new[]
            {
                parameter
            }, dataChangedType);
		}

		protected override bool ValidateDestination(object destination)
		{
			var item = destination as ToolStripComboBox;
			return item != null && item.ComboBox != null;
		}

		/// <summary>
		/// Invalidated refills every box and Modified updates their selection. Only Synchronized is
		/// passed on to the base class, and other kinds are ignored. Unlike the button link,
		/// senders are not filtered by action id.
		/// </summary>
		public override void ReceiveMessage(IMessageBusAware sender, DataChangedEventArgs e)
		{
			switch (e.DataChangedType)
			{
				case DataChangedType.Invalidated:
					foreach (object destination in Destinations)
					{
						RefreshComboBox(destination);
					}
					return;

				case DataChangedType.Modified:
					foreach (object destination in Destinations)
					{
						UpdateSelection(e, destination);
					}
					return;

				case DataChangedType.Synchronized:
					break;

				default:
					return;
			}

			// Pass on synchronization messages so that containers will receive them as well.
			base.ReceiveMessage(sender, e);
		}

		private void UpdateSelection(DataChangedEventArgs e, object destination)
		{
			// In case the destination itself is also the event's trigger, we don't need to update anything.
			if (Equals(destination, e.Trigger))
			{
				return;
			}

			var item = (ToolStripComboBox)destination;
			ComboBox comboBox = item.ComboBox;
			if (comboBox == null)
			{
				throw new ArgumentException("ToolStripComboBox.ComboBox property is null.");
			}

			// Update which item is selected.
			int index;
			// The handler is detached while the index is set, so this update does not send another
			// Modified message that would echo back.
			if (e.TryGetParameterValue("selectedIndex", out index))
			{
				Action updateDelegate = () =>
				{
					item.SelectedIndexChanged -= SelectedIndexChanged;
					item.SelectedIndex = index;
					item.SelectedIndexChanged += SelectedIndexChanged;
				};
				comboBox.InvokeSafe(updateDelegate);
			}

			// Update the selection to match the item selected in the triggering combo box.
			var sourceItem = e.Trigger as ToolStripComboBox;
			if (sourceItem == null)
			{
				return;
			}

			// Check whether one ComboBox item is used as a value source: The source item and updated item are equal AND the source item has data.
			Action updateAction = () =>
			{
				item.SelectedIndexChanged -= SelectedIndexChanged;
				// Entries are matched by Tag, not by label, and the first match wins. If nothing
				// matches, the selection stays as it was.
				for (int i = 0; i < item.Items.Count; i++)
				{
					var itemToCheck = (ToolStripMenuItem)item.Items[i];
					var sourceOfData = (ToolStripMenuItem)sourceItem.SelectedItem;
					if (sourceOfData == null)
					{
						break;
					}

					// If the data of both items is of type IAction, we compare the IAction.Id. This is necessary because
					// IActions typically don't implement the Equals method.
					var itemToCheckAction = itemToCheck.Tag as IAction;
					var sourceOfDataAction = sourceOfData.Tag as IAction;
					if (itemToCheckAction != null && sourceOfDataAction != null)
					{
						if (itemToCheckAction.Id == sourceOfDataAction.Id)
						{
							item.SelectedIndex = i;
							break;
						}
						continue;
					}

					if (!Equals(itemToCheck.Tag, sourceOfData.Tag))
					{
						continue;
					}

					item.SelectedIndex = i;
					break;
				}
				item.SelectedIndexChanged += SelectedIndexChanged;
			};
			comboBox.InvokeSafe(updateAction);
		}

		/// <summary>
		/// Gets the id of this component.
		/// </summary>
		/// <value>The id.</value>
		public override string Id
		{
			get { return "ixvivex.ui.workbench.dataLinks.actionToComboBox"; }
		}

		private void RefreshComboBox(object destination)
		{
			var item = destination as ToolStripComboBox;
			if (item == null)
			{
				throw new ArgumentException("destination");
			}

			ComboBox comboBox = item.ComboBox;
			if (comboBox == null)
			{
				throw new ArgumentException("ToolStripComboBox.ComboBox property is null.");
			}

			// We always need to invoke, even if we're on the right thread.
			Action updateAction = () =>
			{
				object[] data = DataProvider.GetData(GetDataProviderParameters(destination));
				var actions = data as IAction[];
				if (actions != null)
				{
					// Comboboxes often must be provided with IActions.
					RefreshComboBoxWithActionData(comboBox, actions);
				}
				else
				{
					// But in some cases they also have arbitrary data assigned.
					RefreshComboBoxWithObjectData(comboBox, data);
				}
			};
			comboBox.InvokeSafe(updateAction);
		}

		private void RefreshComboBoxWithObjectData(ComboBox comboBox, object[] data)
		{
			// Get the old tag for further comparison.
			object oldTag = null;
			// The old selection is remembered by Tag so it can be restored after the rebuild.
			// Matching uses Equals, so objects without value equality match only as the same
			// instance.
			if (comboBox.SelectedItem != null)
			{
				oldTag = ((ToolStripMenuItem)comboBox.SelectedItem).Tag;
			}

			// Add the (new) combobox items.
			comboBox.Items.Clear();
			foreach (object o in data)
			{
				// Note: ToString should not be used for comparison, since the label may be shortend (i.e. "This is an erronous text.").
				var newItem = new ToolStripMenuItem(o.ToString())
				{
					Tag = o
				};
				comboBox.Items.Add(newItem);

				if (oldTag != null && Equals(o, oldTag))
				{
					comboBox.SelectedIndexChanged -= SelectedIndexChanged;
					comboBox.SelectedItem = newItem;
					comboBox.SelectedIndexChanged += SelectedIndexChanged;
				}
			}

			// If there was no selected item and the combobox has items, select the first one.
			if (oldTag != null || comboBox.Items.Count <= 0)
			{
				return;
			}
			comboBox.SelectedIndexChanged -= SelectedIndexChanged;
			comboBox.SelectedIndex = 0;
			comboBox.SelectedIndexChanged += SelectedIndexChanged;
		}

		private void RefreshComboBoxWithActionData(ComboBox comboBox, IAction[] data)
		{
			// Get the old selection for further comparison.
			string selectedItemId = null;
			var selectedMenuItem = comboBox.SelectedItem as ToolStripMenuItem;
			if (selectedMenuItem != null && selectedMenuItem.Tag is IAction)
			{
				selectedItemId = ((IAction)selectedMenuItem.Tag).Id;
			}

			// Sort the actions.
			comboBox.Items.Clear();
			var items = new List<IAction>(data);
			// An empty array leaves the box empty with no selection.
			if (items.Count <= 0)
			{
				return;
			}
			items.Sort(ActionDataLink.CompareActionsBySortOrder);

			// Add the (new) combobox items.
			int index = 0;
			for (int i = 0; i < items.Count; i++)
			{
				IAction action = items[i];

				if (action.Id == selectedItemId)
				{
					index = i;
				}

				comboBox.Items.Add(new ToolStripMenuItem(action.Label)
				{
					Name = action.Id,
					Tag = action
				});
			}

			// Restore the previous selection or select the first item.
			comboBox.SelectedIndexChanged -= SelectedIndexChanged;
			if (index > -1)
			{
				comboBox.SelectedIndex = index;
			}
			comboBox.SelectedIndexChanged += SelectedIndexChanged;
		}
	}
}
