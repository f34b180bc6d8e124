/*
 * Builds a three-column layout: two multi-select lists take half the width each, and two buttons
 * between them move the selected elements across in either direction. Both lists hold the element
 * objects themselves, and the Format event swaps in the name from the label decorator service for
 * display only. The owning dialog is recorded once through Configure.
 */
using System;
using System.Windows.Forms;

using Ixvivex.Core.Runtime;
using Ixvivex.UI.Dialogs;

namespace Ixvivex.UI.Workbench.Internal.Dialogs
{
	/// <summary>
	/// Two lists linked to each other: the buttons between them move the selected elements from one
	/// list to the other. Elements are shown by the label decorator service's names.
	/// </summary>
	internal class TwoListSwitchControl : UserControl, IDialogAware
	{
		internal readonly ListBox firstList = new ListBox();
		internal readonly ListBox secondList = new ListBox();

		private readonly ILabelDecoratorService m_LabelDecoratorService;

		public TwoListSwitchControl(ILabelDecoratorService labelDecoratorService)
		{
			m_LabelDecoratorService = labelDecoratorService;

			Button toSecondButton = new Button { Text = ">", Width = 32, Anchor = AnchorStyles.None };
			Button toFirstButton = new Button { Text = "<", Width = 32, Anchor = AnchorStyles.None };
			toSecondButton.Click += (s, e) => MoveSelected(firstList, secondList);
			toFirstButton.Click += (s, e) => MoveSelected(secondList, firstList);

			FlowLayoutPanel buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true, Anchor = AnchorStyles.None };
			buttons.Controls.Add(toSecondButton);
			buttons.Controls.Add(toFirstButton);

			TableLayoutPanel layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 3, RowCount = 1 };
			layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
			layout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
			layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
			layout.RowStyles.Add(new RowStyle(SizeType.Percent, 100));

			foreach (ListBox list in new[] { firstList, secondList })
			{
				list.Dock = DockStyle.Fill;
				// MultiExtended lets the user pick several elements with Shift and Ctrl, and one
				// button click moves all of them.
				list.SelectionMode = SelectionMode.MultiExtended;
				// Without FormattingEnabled the Format event is not raised, and the elements would
				// show by their ToString text.
				list.FormattingEnabled = true;
				list.Format += OnFormatElement;
			}

			layout.Controls.Add(firstList, 0, 0);
			layout.Controls.Add(buttons, 1, 0);
			layout.Controls.Add(secondList, 2, 0);
			Controls.Add(layout);
		}

		private void OnFormatElement(object sender, ListControlConvertEventArgs e)
		{
			e.Value = m_LabelDecoratorService.GetName(e.ListItem);
		}

		private static void MoveSelected(ListBox source, ListBox target)
		{
			// The selection is copied first because removing an item from the source changes
			// SelectedItems while it is being walked. Moved elements go to the end of the target
			// in selection order, and nothing moves when nothing is selected.
			object[] selected = new object[source.SelectedItems.Count];
			source.SelectedItems.CopyTo(selected, 0);
			foreach (object element in selected)
			{
				source.Items.Remove(element);
				target.Items.Add(element);
			}
		}

		#region IDialogAware Members

		private IDialog m_OwningDialog;

		public IDialog OwningDialog
		{
			get { return m_OwningDialog; }
		}

		public void Configure(IDialog owningDialog)
		{
			// A second call throws, but only after a non-null dialog was set. A first call with
			// null leaves the field open to a later call.
			if (m_OwningDialog != null)
			{
				throw new WriteOnceViolatedException();
			}
			m_OwningDialog = owningDialog;
		}

		public object Control
		{
			get { return this; }
		}

		#endregion
	}
}
