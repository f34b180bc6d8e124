using System;

using Ixvivex.Core.Runtime.Parameterization;

namespace Ixvivex.UI.TableEditor
{
	/// <summary>
	/// Defines event arguments for the <see cref="ITableEditor.SelectionChanged"/> event.
	/// </summary>
	public class TableEditorSelectionChangedEventArgs : EventArgs
	{
		/// <summary>Constructs an instance of <see cref="TableEditorSelectionChangedEventArgs" />.</summary>
		/// <param name="selectedElement">The selected element.</param>
		public TableEditorSelectionChangedEventArgs(object selectedElement)
		{
			// The element is stored as given and may be null, and the declared type stays object.
			this.SelectedElement = selectedElement;
		}

		/// <summary>Gets the selected element.</summary>
		/// <value>The <see cref="IParameterGroup" /> for the selected element.</value>
		public object SelectedElement { get; private set; }
	}
}
