/*
 * Declares a pair of parameterless callbacks for gaining and losing focus.
 */
namespace Ixvivex.UI.PropertyEditor
{
	public interface IPropertyEditorFocusChangeHandler
	{
		void ReceivedFocus();

		void LostFocus();
	}
}
