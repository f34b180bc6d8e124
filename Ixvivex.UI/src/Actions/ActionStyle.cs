using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.UI.Actions
{
    /// <summary>
    /// Lists possible user interface widget styles of actions
    /// that can be set in command configurations.
    /// </summary>
    [Experimental("Needs review and refactoring")]
	public enum ActionStyle
	{
        /// <summary>
        /// The action is displayed as pushbutton in the style of a <see cref="System.Windows.Forms.PushButton"/>.
        /// </summary>
		Push,

		/// <summary>
		/// The action is displayed as an item on a menu.
		/// </summary>
		MenuItem,

		/// <summary>
		/// The action is displayed as a pressable button in the style of <see cref="System.Windows.Forms.Button"></see>.
		/// </summary>
		ToggleButton,

		/// <summary>
		/// The action is displayed as a split button in the style of a pressable pushbutton and a pull-down button (needs review).
		/// </summary>
		SplitButton,

		/// <summary>
		/// The action is displayed as a pull-down button in the style of <see cref="System.Windows.Forms.ToolStripDropdownButton"></see>
		/// (needs review).
		/// </summary>
		Dropdown,

		/// <summary>
		/// The action is displayed as a pull-down button in the style of a split button
		/// that can only toggle in visibility of the button (needs review).
		/// </summary>
		SplitDropdown,

		/// <summary>
		/// The action is displayed as a <see cref="System.Windows.Forms.ComboBox"></see>.
		/// </summary>
		ComboBox,

		/// <summary>
		/// The action represents a separator that has to be displayed as widget
		/// which is a separator (commonly used in menu and toolbar).
		/// </summary>
		Separator
	}
}
