/*
 * Paints every selected row, group row or not, by filling the row bounds with the brush from
 * GetBrush.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Ixvivex.UI.TableEditor.Internal.StyleTypes
{
	using Core.Runtime.Parameterization;

	[RowStyleType("ixvivex.ui.tableEditor.rowStyleTypes.selected", "ixvivex.ui.tableEditor.internal", typeof(SelectedRowStyle), Name = "Table Editor Selected Row Style Type", Description = "Defines the style for selected rows in the table editor.")]
	internal sealed class SelectedRowStyle : TableEditorRowStyle
	{
		public override void ApplyStyle(IEnumerable<IParameter> parameters)
		{
			bool isSelected;
			Graphics graphics;
			Rectangle rowBouns;
			// Only isSelected, graphics and rowBounds are required. No even or group flag is read,
			// so this style fills any selected row.
			if (Parameter.TryFindValueForParameter(parameters, "ixvivex.ui.tableEditor.parameters.isSelected", out isSelected)
					&& Parameter.TryFindValueForParameter(parameters, "ixvivex.ui.tableEditor.parameters.graphics", out graphics)
					&& Parameter.TryFindValueForParameter(parameters, "ixvivex.ui.tableEditor.parameters.rowBounds", out rowBouns))
			{
				if (isSelected)
				{
					graphics.FillRectangle(GetBrush(rowBouns), rowBouns);
				}
			}
		}
	}
}
