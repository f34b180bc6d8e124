/*
 * Paints the background of unselected even rows. ApplyStyle reads the selection flag, graphics,
 * row bounds and even flag from the parameter list, then fills the row rectangle with the brush
 * from GetBrush.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Ixvivex.UI.TableEditor.Internal.StyleTypes
{
    using Core.Runtime.Parameterization;

    [RowStyleType("ixvivex.ui.tableEditor.rowStyleTypes.even", "ixvivex.ui.tableEditor.internal", typeof(EvenRowStyle), Name = "Table Editor Even Row Style Type", Description = "Defines the style for even rows in the table editor.")]
    internal sealed class EvenRowStyle : TableEditorRowStyle
    {
        public override void ApplyStyle(IEnumerable<IParameter> parameters)
        {
            bool isSelected;
            bool isEvenRow;
            Graphics graphics;
            Rectangle rowBouns;
            // The lookups short-circuit, so a missing parameter ends the chain and nothing is
            // drawn. A row is filled only when isSelected is false and isEven is true.
            if (Parameter.TryFindValueForParameter(parameters, "ixvivex.ui.tableEditor.parameters.isSelected", out isSelected)
                && Parameter.TryFindValueForParameter(parameters, "ixvivex.ui.tableEditor.parameters.graphics", out graphics)
                && Parameter.TryFindValueForParameter(parameters, "ixvivex.ui.tableEditor.parameters.rowBounds", out rowBouns)
                && Parameter.TryFindValueForParameter(parameters, "ixvivex.ui.tableEditor.parameters.isEven", out isEvenRow) && !isSelected && isEvenRow)
            {
                graphics.FillRectangle(GetBrush(rowBouns), rowBouns);
            }
        }
    }
}
