using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Ixvivex.UI.TableEditor
{
	using Core.Runtime.Expressions;
	using Core.Runtime.Parameterization;

	/// <summary>
	/// Defines the interface for a table editor row style.
	/// </summary>
	public interface ITableEditorRowStyle
	{
		/// <summary>
		/// Gets or sets the color of the back.
		/// </summary>
		/// <value>The color of the back.</value>
		Color BackColor { get; set; }

		/// <summary>
		/// Gets or sets the color of the back ground gradient.
		/// If this is not set only <see cref="BackColor"/> will be used.
		/// </summary>
		/// <value>The color of the back ground gradient.</value>
		Color BackColorGradient { get; set; }

		/// <summary>
		/// Gets or sets the background color gradient mode.
		/// </summary>
		/// <value>The background color gradient mode.</value>
		LinearGradientMode BackColorGradientMode { get; set; }

		/// <summary>
		/// Applies the current style to the rows.
		/// </summary>
		/// <param name="parameters">Additional parameters, like graphic, information about the row, the bounds, etc. Look at <see cref="TableEditorConstants.Parameters"/> for more information</param>
		void ApplyStyle( IEnumerable<IParameter> parameters );

		/// <summary>
		/// Gets or sets the expression that will be used for evaluating if a row must be styled.
		/// </summary>
		/// <value>The expression.</value>
		IExpression Expression { get; set; }
	}
}
