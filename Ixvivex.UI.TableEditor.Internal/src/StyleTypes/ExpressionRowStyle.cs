/*
 * Fills a non-group row when the style's Expression evaluates to true for the row's data-bound
 * item. ApplyStyle looks up the item, graphics and bounds, skips group rows through IsGroupRow,
 * then evaluates the expression and paints.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Ixvivex.UI.TableEditor.Internal.StyleTypes
{
	using Core.Runtime.Expressions;
	using Core.Runtime.Parameterization;

	[RowStyleType("ixvivex.ui.tableEditor.rowStyleTypes.expression", "ixvivex.ui.tableEditor.internal", typeof (ExpressionRowStyle), Name = "Table Editor Property Exression Row Style Type", Description = "Defines the table editor style for rows depending on property expressions.")]
	internal sealed class ExpressionRowStyle : TableEditorRowStyle
	{
		public override void ApplyStyle(IEnumerable<IParameter> parameters)
		{
			object dataItem;
			Graphics graphics;
			Rectangle rowBouns;
			if (Parameter.TryFindValueForParameter(parameters, "ixvivex.ui.tableEditor.parameters.dataBoundItem", out dataItem)
			    && Parameter.TryFindValueForParameter(parameters, "ixvivex.ui.tableEditor.parameters.graphics", out graphics)
					&& Parameter.TryFindValueForParameter(parameters, "ixvivex.ui.tableEditor.parameters.rowBounds", out rowBouns)
					&& !IsGroupRow(parameters))
			{
			    // The data-bound item becomes the default variable, so the expression is evaluated
			    // against that row's object.
			    var evaluationContext = new EvaluationContext {DefaultVariable = dataItem};
			    var evaluationResult = Expression.Evaluate(evaluationContext);
			    // Only a True result paints; any other result value leaves the row unfilled.
			    if (evaluationResult.Value == EvaluationResultValue.True)
			    {
			        graphics.FillRectangle(GetBrush(rowBouns), rowBouns);
			    }
			}
		}

	    /// <summary>
	    /// Returns false when the isGroupRow parameter is absent, so a row without it is treated as
	    /// an ordinary row.
	    /// </summary>
	    private bool IsGroupRow(IEnumerable<IParameter> parameters)
	    {
	        bool value;
	        if (Parameter.TryFindValueForParameter(parameters, "ixvivex.ui.tableEditor.parameters.isGroupRow", out value))
	        {
	            return value;
	        }
	        return false;
	    }
	}
}
