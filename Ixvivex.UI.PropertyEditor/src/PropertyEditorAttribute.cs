/*
 * Class attribute that registers an extension under the property editor point; AllowMultiple lets
 * one class carry several registrations.
 */
using System;

namespace Ixvivex.UI.PropertyEditor {

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class PropertyEditorAttribute : Core.Runtime.ExtensionAttribute
	{
		/// <summary>
		/// The point literal must stay equal to PropertyEditorConstants.PropertyEditorPointId.
		/// </summary>
		public PropertyEditorAttribute(string id, string bundleId, Type implementation)
			: base(id, bundleId, "ixvivex.ui.propertyEditor.editorPoint", implementation)
		{
		}
	}

}
