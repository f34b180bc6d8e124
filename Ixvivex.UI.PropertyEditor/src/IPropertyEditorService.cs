using Ixvivex.Core.Runtime;
using Ixvivex.UI.Editors;

namespace Ixvivex.UI.PropertyEditor
{
	/// <summary>
	/// Represents the service extension point for the PropertyEditorService.
	/// </summary>
	public interface IPropertyEditorService : IResettable
	{
		/// <summary>
		/// Gets the editor resolver linked to the property editor service.
		/// </summary>
		IEditorResolver Resolver { get; }

		/// <summary>
		/// Edits the properties of the specified object, in the specified display mode.
		/// </summary>
		/// <param name="value">The object that must be edited.</param>
		/// <param name="displayMode">The display mode.</param>
		void EditProperties( object value, DisplayMode displayMode );

		/// <summary>
		/// Edits the properties of the specified objects, in the specified display mode.
		/// </summary>
		/// <param name="values">The objects that must be edited.</param>
		/// <param name="displayMode">The display mode.</param>
		void EditProperties( object[] values, DisplayMode displayMode );
	}
}
