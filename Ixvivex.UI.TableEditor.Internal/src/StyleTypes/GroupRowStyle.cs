/*
 * Styles group rows through the grouping grid rather than by painting. ApplyStyle subscribes to
 * the grid's Grouper.DisplayGroup event, and the handler supplies the colors when a group is
 * displayed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Ixvivex.UI.TableEditor.Internal.StyleTypes
{
    using Core.Runtime.Parameterization;
    using Grouping;

    [RowStyleType("ixvivex.ui.tableEditor.rowStyleTypes.group", "ixvivex.ui.tableEditor.internal", typeof(GroupRowStyle), Name = "Table Editor Group Row Style Type", Description = "Defines the style for grouped rows in the table editor.")]
	internal sealed class GroupRowStyle : TableEditorRowStyle
	{
		public override void ApplyStyle(IEnumerable<IParameter> parameters)
		{
            GroupingDataGridView gridView;
            if (Parameter.TryFindValueForParameter(parameters, "ixvivex.ui.tableEditor.parameters.groupingGridView", out gridView))
            {
                // Without the groupingGridView parameter no handler is attached.
                gridView.Grouper.DisplayGroup += OnDisplayGroup;
            }
		}

        private void OnDisplayGroup(object sender, GroupDisplayEventArgs e)
        {
            // Only the configured BackColor comes from this style; the fore color is fixed to
            // black.
            e.BackColor = BackColor;
            e.ForeColor = Color.Black;
        }
	}
}
