/*
 * Paints the background of unselected odd rows, the counterpart of EvenRowStyle, filling the row
 * bounds with the brush from GetBrush.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Ixvivex.UI.TableEditor.Internal.StyleTypes
{
	using Core.Runtime.Parameterization;

	[RowStyleType("ixvivex.ui.tableEditor.rowStyleTypes.uneven", "ixvivex.ui.tableEditor.internal", typeof(UnevenRowStyle), Name = "Table Editor Uneven Row Style Type", Description = "Defines the style for uneven rows in the table editor.")]
	internal sealed class UnevenRowStyle : TableEditorRowStyle
	{
		public override void ApplyStyle(IEnumerable<IParameter> parameters)
		{
			bool isSelected;
			bool isEvenRow;
			Graphics graphics;
			Rectangle rowBouns;
			// A row is filled only when all four lookups succeed, isSelected is false and isEven
			// is false. A row lacking the isEven parameter is not treated as uneven.
			if (Parameter.TryFindValueForParameter(parameters, "ixvivex.ui.tableEditor.parameters.isSelected", out isSelected)
					&& Parameter.TryFindValueForParameter(parameters, "ixvivex.ui.tableEditor.parameters.graphics", out graphics)
					&& Parameter.TryFindValueForParameter(parameters, "ixvivex.ui.tableEditor.parameters.rowBounds", out rowBouns)
					&& Parameter.TryFindValueForParameter(parameters, "ixvivex.ui.tableEditor.parameters.isEven", out isEvenRow) && !isSelected && !isEvenRow)
			{
				graphics.FillRectangle(GetBrush(rowBouns), rowBouns);
			}
		}
	}
}
