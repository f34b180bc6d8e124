/*
 * Extends IPropertyEditor with ISyncable and an UndoRedoEdit method that takes a mode, context and
 * value parameter.
 */
namespace Ixvivex.UI.Editors
{
	public interface IUndoablePropertyEditor : Ixvivex.UI.PropertyEditor.IPropertyEditor, Ixvivex.Core.Runtime.ISyncable
	{
		void UndoRedoEdit( Ixvivex.UI.PropertyEditor.IPropertyEditorUndoRedoActionParameter undoRedoActionParameter );
	}
}
