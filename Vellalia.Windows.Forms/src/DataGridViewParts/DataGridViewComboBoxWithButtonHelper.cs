/*
 * Draws a "..." or image button at the right edge of a DataGridView cell, using visual-style
 * renderers when the application renders with visual styles and ControlPaint otherwise. Each
 * PaintButton overload computes the button rectangle, has DrawRawButton paint the background for
 * the pressed, hot or normal state, then draws text or an image on top. It returns the rectangle
 * in cell-local coordinates. The three renderers are static and shared.
 */
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Drawing;

namespace Vellalia.Windows.Forms.DataGridViewParts
{
	public static class DataGridViewComboBoxWithButtonHelper
	{
		/// <summary>
		/// Created lazily on first access, and only while visual styles are on; otherwise the
		/// getter returns null, so it is read only inside RenderWithStyles branches.
		/// </summary>
		static VisualStyleRenderer m_ButtonRenderer;
		static VisualStyleRenderer ButtonRenderer
		{
			get
			{
				if (m_ButtonRenderer == null && RenderWithStyles)
				{
					m_ButtonRenderer = new VisualStyleRenderer(VisualStyleElement.Button.PushButton.Normal);
				}
				return m_ButtonRenderer;
			}
		}
		private static VisualStyleRenderer m_PressedButtonRenderer;
		private static VisualStyleRenderer PressedButtonRenderer
		{
			get
			{
				if (m_PressedButtonRenderer == null && RenderWithStyles)
				{
					m_PressedButtonRenderer = new VisualStyleRenderer(VisualStyleElement.Button.PushButton.Pressed);
				}
				return m_PressedButtonRenderer;
			}
		}
		static VisualStyleRenderer m_HotButtonRenderer;
		static VisualStyleRenderer HotButtonRenderer
		{
			get
			{
				if (m_HotButtonRenderer == null && RenderWithStyles)
				{
					m_HotButtonRenderer = new VisualStyleRenderer(VisualStyleElement.Button.PushButton.Hot);
				}
				return m_HotButtonRenderer;
			}
		}

		/// <summary>
		/// Button width in pixels; with styles on, the left edge is Right - 18, so the 20-pixel
		/// button extends 2 pixels past the cell's right edge.
		/// </summary>
		public const int ButtonWidth = 20;

		/// <summary>
		/// Рисует кнопку на графе ячейки
		/// </summary>
		/// <param name="cellBounds">Реальная граница ячейки</param>
		/// <param name="height">Высота ячейки</param>
		/// <returns>
		/// Область экрана для рисования (без учета переноса в реальные координаты, т.е. координаты внутри ячейки)
		/// </returns>
		public static Rectangle PaintButton(Graphics graphics, Rectangle cellBounds, int height, bool pressed, bool mouseLocatedAboveButton)
		{
			// Example: cell Right=100, Y=10, height=22 gives (82,10,20,21) with styles and
			// (80,11,20,20) without; with cellBounds.X=50 the styled result returned is
			// (32,0,20,21).
			Rectangle btnRect = RenderWithStyles ?
				new Rectangle(cellBounds.Right - ButtonWidth + 2, cellBounds.Y, ButtonWidth, height - 1) :
				new Rectangle(cellBounds.Right - ButtonWidth, cellBounds.Y + 1, ButtonWidth, height - 2);

			DrawRawButton(graphics, pressed, mouseLocatedAboveButton, btnRect);

			if (RenderWithStyles)
			{
				ButtonRenderer.DrawText(graphics, btnRect, "...");
			}
			else
			{
				using (Brush background = new SolidBrush(Color.Black))
				{
					graphics.DrawString("...", System.Drawing.SystemFonts.DefaultFont, background, new Point(btnRect.X + 2, btnRect.Y));
				}
			}
			// Return
			return new Rectangle(btnRect.X - cellBounds.X, btnRect.Y - cellBounds.Y, btnRect.Width, btnRect.Height);
		}

		/// <summary>
		/// Рисует кнопку на графе ячейки
		/// </summary>
		/// <param name="cellBounds">Реальная граница ячейки</param>
		/// <param name="height">Высота ячейки</param>
		/// <returns>
		/// Область экрана для рисования (без учета переноса в реальные координаты, т.е. координаты внутри ячейки)
		/// </returns>
		public static Rectangle PaintButton(Graphics graphics, Rectangle cellBounds, int height, bool pressed, bool mouseLocatedAboveButton, Image image)
		{
			Rectangle btnRect = RenderWithStyles ?
				new Rectangle(cellBounds.Right - ButtonWidth + 2, cellBounds.Y, ButtonWidth, height - 1) :
				new Rectangle(cellBounds.Right - ButtonWidth, cellBounds.Y + 1, ButtonWidth, height - 2);

			DrawRawButton(graphics, pressed, mouseLocatedAboveButton, btnRect);

			// The image is inset 2 pixels on each side and stretched, so a 20x21 button gets a
			// 16x17 image area.
			graphics.DrawImage(image, new Rectangle(btnRect.X + 2, btnRect.Y + 2, btnRect.Width - 4, btnRect.Height - 4));
			// Return
			return new Rectangle(btnRect.X - cellBounds.X, btnRect.Y - cellBounds.Y, btnRect.Width, btnRect.Height);
		}

		private static void DrawRawButton(Graphics graphics, bool pressed, bool mouseLocatedAboveButton, Rectangle btnRect)
		{
			if (pressed)
			{
				if (RenderWithStyles)
				{
					PressedButtonRenderer.DrawBackground(graphics, btnRect);
				}
				else
				{
					ControlPaint.DrawButton(graphics, btnRect, ButtonState.Pushed);
				}
				return;
			}
			// Pressed wins over hover; without visual styles hover draws the same Normal state as
			// an idle button.
			if (mouseLocatedAboveButton)
			{
				if (RenderWithStyles)
				{
					HotButtonRenderer.DrawBackground(graphics, btnRect);
				}
				else
				{
					ControlPaint.DrawButton(graphics, btnRect, ButtonState.Normal);
				}
				return;
			}
			if (RenderWithStyles)
			{
				ButtonRenderer.DrawBackground(graphics, btnRect);
			}
			else
			{
				ControlPaint.DrawButton(graphics, btnRect, ButtonState.Normal);
			}
		}

		/// <summary>
		/// Read on every call, so a run-time change of visual styles switches layout and drawing,
		/// while renderers already created stay cached.
		/// </summary>
		public static bool RenderWithStyles { get { return Application.RenderWithVisualStyles; } }
	}
}
