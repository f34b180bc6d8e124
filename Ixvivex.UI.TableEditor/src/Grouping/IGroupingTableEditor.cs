using System;
using Ixvivex.UI.TableEditor;

namespace Ixvivex.UI.TableEditor.Grouping
{
	using System.ComponentModel;

	/// <summary>
	/// Defines the interface for the grouping table editor.
	/// </summary>
	public interface IGroupingTableEditor : ITableEditor
	{
		/// <summary>
		/// Sets the group with a specific property name.
		/// </summary>
		/// <param name="propertyName">The property name on which the grouping should be set.</param>
		void SetGroupOn(string propertyName);
		/// <summary>
		/// Sets the group with a PropertyDescriptor.
		/// </summary>
		/// <param name="propertyDescriptor">The property descriptor on which the grouping should be set.</param>
		void SetGroupOn(PropertyDescriptor propertyDescriptor);
		/// <summary>
		/// Removes the grouping.
		/// </summary>
		void RemoveGrouping();
		/// <summary>
		/// Refreshes the current grouping.
		/// </summary>
		void RefreshGrouping();
		/// <summary>
		/// Sets the configuration for the button that can be displayed at right of a group row.
		/// </summary>
		/// <param name="configuration">The configuration for the group button.</param>
		void ShowGroupButton(GroupButtonConfiguration configuration);
		
		/// <summary>
		/// Gets or sets a value indicating whether [show group name].
		/// </summary>
		/// <value><c>true</c> if [show group name]; otherwise, <c>false</c>.</value>
		bool ShowGroupName { get; set; }		
		/// <summary>
		/// Gets or sets a value indicating whether [show count].
		/// </summary>
		/// <value><c>true</c> if [show count]; otherwise, <c>false</c>.</value>
		bool ShowCount { get; set; }

		/// <summary>
		/// Occurs when grouping is changed.
		/// </summary>
		event EventHandler GroupingChanged;

		/// <summary>
		/// Occurs when user clicks on group button.
		/// </summary>
		event EventHandler<GroupButtonClickEventArgs> GroupButtonClick;

		/// <summary>
		/// Occurs when [group button pre paint]. This event occurs before the group button is painted and lets you disable the group box.
		/// </summary>
		event EventHandler<GroupButtonPrePaintEventArgs> GroupButtonPrePaint;
	}
}
