/*
 * Paints the background of unselected rows whose isGroupRow flag is false, filling the row bounds
 * with the brush from GetBrush.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Ixvivex.UI.TableEditor.Internal.StyleTypes
{
	using Core.Runtime.Parameterization;

	[RowStyleType("ixvivex.ui.tableEditor.rowStyleTypes.groupItem", "ixvivex.ui.tableEditor.internal", typeof(GroupItemRowStyle), Name = "Table Editor Group Item Row Style Type", Description = "Defines the style for a item within a group.")]
	internal sealed class GroupItemRowStyle : TableEditorRowStyle
	{
		public override void ApplyStyle(IEnumerable<IParameter> parameters)
		{
			bool isSelected;
			bool isGroupRow;
			Graphics graphics;
			Rectangle rowBouns;
			// All four parameters must be found. Unlike ExpressionRowStyle, a missing isGroupRow
			// flag here means no fill, not an ordinary row.
			if (Parameter.TryFindValueForParameter(parameters, "ixvivex.ui.tableEditor.parameters.isSelected", out isSelected)
					&& Parameter.TryFindValueForParameter(parameters, "ixvivex.ui.tableEditor.parameters.graphics", out graphics)
					&& Parameter.TryFindValueForParameter(parameters, "ixvivex.ui.tableEditor.parameters.rowBounds", out rowBouns)
					&& Parameter.TryFindValueForParameter(parameters, "ixvivex.ui.tableEditor.parameters.isGroupRow", out isGroupRow) && !isSelected && !isGroupRow)
			{
				graphics.FillRectangle(GetBrush(rowBouns), rowBouns);
			}
		}
	}
}
