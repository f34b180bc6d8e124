using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Ixvivex.UI.TableEditor
{
	using Core.Runtime.Expressions;
	using Core.Runtime.Parameterization;

	/// <summary>
	/// Defines the default implementation for an <see cref="ITableEditorRowStyle"/>.
	/// </summary>
	public abstract class TableEditorRowStyle : ITableEditorRowStyle
	{
		/// <summary>
		/// Gets or sets the color of the back.
		/// </summary>
		/// <value>The color of the back.</value>
		public virtual Color BackColor { get; set; }

		/// <summary>
		/// Gets or sets the color of the back ground gradient.
		/// If this is not set only <see cref="BackColor"/> will be used.
		/// </summary>
		/// <value>The color of the back ground gradient.</value>
		public virtual Color BackColorGradient { get; set; }

		/// <summary>
		/// Gets or sets the background color gradient mode.
		/// </summary>
		/// <value>The background color gradient mode.</value>
		public virtual LinearGradientMode BackColorGradientMode { get; set; }

		/// <summary>
		/// Gets the brush that represents this rows style.
		/// If <see cref="BackColorGradient"/> is not set only a <see cref="SolidBrush"/> will be created and returned, otherwise a LinearGradientBrush created.
		/// </summary>
		/// <param name="rowBounds">The row bounds.</param>
		/// <returns>Returns the <see cref="Brush"/> that represents the row style.</returns>
		public virtual Brush GetBrush( Rectangle rowBounds )
		{
			// The default Color value means "no gradient". A gradient end color set explicitly to
			// a value equal to default(Color) still gives a solid brush.
			var brush = BackColorGradient == default( Color ) ? (Brush) new SolidBrush( BackColor ) : new LinearGradientBrush( rowBounds, BackColor, BackColorGradient, BackColorGradientMode );
			// Each call creates a new GDI+ brush, and the caller owns it and must dispose it.
			return brush;
		}

		/// <summary>
		/// Applies the current style to the rows.
		/// </summary>
		/// <param name="parameters">Additional parameters, like graphic, information about the row, the bounds, etc. Look at <see cref="TableEditorConstants.Parameters"/> for more information</param>
		public abstract void ApplyStyle( IEnumerable<IParameter> parameters );

		/// <summary>
		/// Gets or sets the expression that will be used for evaluating if a row must be styled.
		/// </summary>
		/// <value>The expression.</value>
		public IExpression Expression { get; set; }
	}
}
