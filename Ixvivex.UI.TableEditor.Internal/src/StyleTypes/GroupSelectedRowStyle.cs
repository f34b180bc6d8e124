/*
 * Paints selected rows in the grouping table editor, filling the row bounds with the brush from
 * GetBrush when the row is selected and is not a group row.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Ixvivex.UI.TableEditor.Internal.StyleTypes
{
	using Core.Runtime.Parameterization;

	[RowStyleType("ixvivex.ui.tableEditor.rowStyleTypes.groupSelected", "ixvivex.ui.tableEditor.internal", typeof(GroupSelectedRowStyle), Name = "Table Editor Group Selected Row Style Type", Description = "Defines the style for the selection of rows in the grouping table editor. Note: This style is only for the grouping table editor.")]
	internal sealed class GroupSelectedRowStyle : TableEditorRowStyle
	{
		public override void ApplyStyle(IEnumerable<IParameter> parameters)
		{
			bool isSelected;
			bool isGroupRow;
			Graphics graphics;
			Rectangle rowBouns;
			if (Parameter.TryFindValueForParameter(parameters, "ixvivex.ui.tableEditor.parameters.isSelected", out isSelected)
					&& Parameter.TryFindValueForParameter(parameters, "ixvivex.ui.tableEditor.parameters.graphics", out graphics)
					&& Parameter.TryFindValueForParameter(parameters, "ixvivex.ui.tableEditor.parameters.rowBounds", out rowBouns)
					&& Parameter.TryFindValueForParameter(parameters, "ixvivex.ui.tableEditor.parameters.isGroupRow", out isGroupRow))
			{
				// Group rows are excluded even when selected, so a selected group row gets no fill
				// from this style. All four parameters must still be present before this check is
				// reached.
				if (isSelected && !isGroupRow)
				{
					graphics.FillRectangle(GetBrush(rowBouns), rowBouns);
				}
			}
		}
	}
}
