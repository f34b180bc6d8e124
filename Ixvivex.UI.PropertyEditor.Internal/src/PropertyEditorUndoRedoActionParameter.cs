/*
 * Holds one edit state for undo and redo: the value, its context string and the viewer mode, fixed
 * at construction because every setter is private.
 */
using Ixvivex.UI.Viewers;

namespace Ixvivex.UI.PropertyEditor.Internal
{
	class PropertyEditorUndoRedoActionParameter : IPropertyEditorUndoRedoActionParameter
	{
		public PropertyEditorUndoRedoActionParameter(object value, string context, ViewerMode mode)
		{
			Value = value;
			Context = context;
			Mode = mode;
		}

		#region IPropertyEditorUndoRedoActionParameter Members

		public ViewerMode Mode
		{
			get;
			private set;
		}

		public string Context
		{
			get;
			private set;
		}

		public object Value
		{
			get;
			private set;
		}


		#endregion
	}
}
