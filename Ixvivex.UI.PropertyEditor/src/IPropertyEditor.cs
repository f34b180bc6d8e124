using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using Ixvivex.Core.Runtime;
using Ixvivex.UI.Editors;
using Ixvivex.UI.Viewers;

namespace Ixvivex.UI.PropertyEditor
{
	/// <summary>
	/// Undefined is the zero value, so an unset DisplayMode field reads as Undefined rather than
	/// View.
	/// </summary>
	public enum DisplayMode
	{
		Undefined,
		View,
		Modal,
		/// <summary>
		/// The display mode configured as default in the property editor settings.
		/// </summary>
		Default
	}

	/// <summary>
	/// Editor container contract shared by every registered property editor, covering grid
	/// filtering, bar visibility and edit mode.
	/// </summary>
	public interface IPropertyEditor : IEditorContainer
	{
		/// <summary>
		/// Gets or sets the attributes applied to the filter the properties displayed in the
		/// property grid.
		/// </summary>
		[SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
		AttributeCollection BrowsableAttributes { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the Infobar is visible.
		/// </summary>
		bool InfoVisible { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the Helpbar is visible.
		/// </summary>
		bool HelpVisible { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the Toolbar is visible.
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1702")]
		bool ToolbarVisible { get; set; }

		/// <summary>
		/// Changing this mode is reported through UserEditModeChanged, whose arguments carry the
		/// new mode.
		/// </summary>
		UserEditMode UserEditingMode { get; set; }

		event System.EventHandler<UserEditModeChangedEventArgs> UserEditModeChanged;

		/// <summary>
		/// Uses the Windows Forms PropertySort values, so grid sorting flags pass straight through.
		/// </summary>
		PropertySort PropertySorting { get; set; }
	}

}
