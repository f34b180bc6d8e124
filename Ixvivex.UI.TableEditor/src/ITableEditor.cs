using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Ixvivex.Core.Runtime;

namespace Ixvivex.UI.TableEditor
{
	using Core.Runtime.Parameterization;

	/// <summary>
	/// Defines the interface for a TableEditor.
	/// </summary>
	public interface ITableEditor : IConfigurable<TableEditorConfiguration>,
																	IConfigurable<ITableEditorTypeResolver>,
																	IConfigurable<ISelectionProvider>
	{
		/// <summary>
		/// Gets or sets the data source.
		/// </summary>
		/// <value>The data source.</value>
		object DataSource { get; set; }

		/// <summary>Occurs when the contents of a cell need to be formatted for display.</summary>
		event EventHandler<TableEditorCellFormattingEventArgs> CellFormatting;

		/// <summary>Occurs when the user selects one or more edited element.</summary>
		event EventHandler<TableEditorSelectionChangedEventArgs> SelectionChanged;

		/// <summary>Occurs when the user double clicks a cell.</summary>
		event EventHandler<TableEditorCellContentDoubleClickEventArgs> CellContentDoubleClick;

		/// <summary>
		/// Gets the selected items.
		/// </summary>
		/// <value>The selected items.</value>
		IEnumerable<object> SelectedItems { get; }

		/// <summary>Forces the control to invalidate its client area and immediately redraw itself and any child controls.</summary>
		void Refresh();
	}
}
