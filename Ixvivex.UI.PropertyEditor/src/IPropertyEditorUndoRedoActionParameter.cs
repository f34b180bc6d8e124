/*
 * Read-only viewer mode, context string and value passed to UndoRedoEdit.
 */
using Ixvivex.UI.Viewers;

namespace Ixvivex.UI.PropertyEditor
{
	public interface IPropertyEditorUndoRedoActionParameter
	{
		ViewerMode Mode { get; }
		string Context { get; }
		object Value { get; }
	}
}
