/*
 * Collects the string identifiers shared across the property editor bundle, including bundle,
 * extension point, editor, grid, service and command ids, plus the fallback display mode.
 */
namespace Ixvivex.UI.PropertyEditor
{
	public static class PropertyEditorConstants
	{
		// Strings
		public const string ApiBundleId = "ixvivex.ui.propertyEditor";
		/// <summary>
		/// Internal bundle id; the service ids below start with this same prefix.
		/// </summary>
		public const string InternalBundleId = "ixvivex.ui.propertyEditor.internal";

		/// <summary>
		/// PropertyEditorAttribute repeats the editorPoint value as a literal instead of
		/// referencing this constant, so the two strings must stay identical.
		/// </summary>
		public const string PropertyEditorPointId = "ixvivex.ui.propertyEditor.editorPoint";
		public const string EditorAssociationsPointId = "ixvivex.ui.propertyEditor.editorAssociationsPoint";
		public const string DefaultEditorAssociationsPointId = "ixvivex.ui.propertyEditor.defaultEditorAssociationsPoint";
		public const string DefaultEditorContainerAssociationsPointId = "ixvivex.ui.propertyEditor.defaultEditorContainerAssociationsPoint";
		public const string FocusChangeHandlerPointId = "ixvivex.ui.propertyEditor.focusChangeHandlerPoint";

		// PropertyEditorService
		public const string PropertyEditorId = "ixvivex.ui.propertyEditor.propertyEditor";
		/// <summary>
		/// Id for the multiple-editable-object editor, next to the single editor id above.
		/// </summary>
		public const string MultiEditableObjectPropertyEditorId = "ixvivex.ui.propertyEditor.multiEditableObjectPropertyEditor";

		public const string ExtendedPropertyGridId = "ixvivex.ui.propertyEditor.extendedPropertyGrid";

		/// <summary>
		/// The labeler id is the service id with a ".labeler" suffix.
		/// </summary>
		public const string PropertyEditorServiceId = "ixvivex.ui.propertyEditor.internal.propertyEditorService";
		public const string PropertyEditorServiceLabelerId = "ixvivex.ui.propertyEditor.internal.propertyEditorService.labeler";

		// Commands
		public const string EditPropertiesCommandId = "ixvivex.ui.propertyEditor.commands.editProperties";
		public const string EditAndShowPropertiesCommandId = "ixvivex.ui.propertyEditor.commands.editAndShowProperties";

		// Defaults
		public const DisplayMode DefaultDisplayMode = DisplayMode.View;
	}
}
