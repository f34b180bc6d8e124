using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Ixvivex.UI.TableEditor.Grouping
{
	/// <summary>
	/// Defines the configuration for an drop down style group button.
	/// </summary>
	public class GroupButtonConfiguration
	{
		/// <summary>
		/// The button shows "&gt;" until Text is set. OnToolStripItemsNeeded is a public field, so
		/// it can be reassigned or left null.
		/// </summary>
		private string m_Text = ">";

		public GroupButtonConfiguration()
		{
		}
		
		/// <summary>
		/// Gets the text for the button.
		/// You can use the ButtonUpDown event to get access to the current selected item in the GroupingTableEditor.
		/// </summary>
		public string Text
		{
			get { return m_Text; }
			set { m_Text = value; }
		}

		/// <summary>
		/// Gets the tool tip text for the button, insert the tool
		/// tip text that you want to display when the user moves the mouse cursor over the button.
		/// </summary>
		public string ToolTipText { get; set; }

		/// <summary>
		/// Event for creation of a single drop down menu entries.
		/// </summary>
		public Func<IEnumerable<ToolStripItem>> OnToolStripItemsNeeded;
	}
}
