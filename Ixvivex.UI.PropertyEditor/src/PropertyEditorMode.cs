/*
 * Distinguishes editing a single value from editing several values at once.
 */
namespace Ixvivex.UI.PropertyEditor
{
	public enum PropertyEditorMode
	{
		SingleValue,
		MultipleValues
	}
}
