/*
 * Gives the grid's combo box editing control its own painted button and turns left-button presses
 * on it into a call of the ButtonClick delegate. WndProc filters window messages: presses inside
 * the button are kept from the combo box, each WM_PAINT is followed by drawing the button on top,
 * and a button-up inside it invokes ButtonClick. The hit area is the rectangle returned by the
 * last PaintButton call, so hit tests and drawing share one rectangle. The pressed and hot flags
 * invalidate the control when they change, so the next paint reflects them.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace Vellalia.Windows.Forms.DataGridViewParts
  {
  public class DataGridViewComboBoxWithButtonEditingControl : DataGridViewComboBoxEditingControl
    {
    private Rectangle m_ButtonClientRectangle;
    private Rectangle m_ButtonRectangle;

    //MSG shadows here
    private const int WM_LBUTTONDOWN = 0x0201;
    private const int WM_LBUTTONUP = 0x0202;
    private const int WM_LBUTTONDBLCLK = 0x0203;
    private const int WM_PAINT = 0x000F;

    protected override void OnDrawItem(DrawItemEventArgs e)
      {
      base.OnDrawItem(e);

      if (e.Index == 0 && e.State == DrawItemState.ComboBoxEdit)
        PaintButton(e.Graphics, e.Bounds);

      // The stored rectangle extends the item bounds by 3 pixels left and up, and makes them 24
      // wider and 3 taller. For bounds at (3,3) sized 100 by 16 it becomes (0,0) sized 124 by 19.
      m_ButtonClientRectangle = new Rectangle(e.Bounds.X - 3, e.Bounds.Y - 3, e.Bounds.Width + 24, e.Bounds.Height + 3);
      }

    /// <summary>
    /// Placement comes from the control's ClientRectangle, not from cellBounds. cellBounds only
    /// supplies the height, passed on plus one to the helper.
    /// </summary>
    protected virtual Rectangle PaintButton(Graphics graphics, Rectangle cellBounds)
      {
      int buttonWidth = SystemInformation.HorizontalScrollBarArrowWidth;
      //Calculate the button's rectangle
      var rect = new Rectangle(this.ClientRectangle.Location, new Size(this.ClientRectangle.Width - 1, this.ClientRectangle.Height - 1));
      Rectangle buttonRect = new Rectangle(rect.X + 1, rect.Y + 1, rect.Width - buttonWidth - 2, rect.Height - 2);
      return DataGridViewComboBoxWithButtonHelper.PaintButton(graphics, buttonRect, cellBounds.Height + 1, this.MousePressed, DrawHotButton);
      }

    /// <summary>
    /// The low 16 bits give x and the high 16 bits give y, both read unsigned, so lParam 0x00140032
    /// yields (50, 20).
    /// </summary>
    public static System.Drawing.Point LParamToPoint(int lParam)
      {
      //Mask off and convert the low and high buttons
      var lParamValue = (uint)lParam;
      int x = (int)lParamValue & 0xFFFF;
      int y = (int)((lParamValue & 0xFFFF0000) >> 16);
      return new Point(x, y);
      }

    protected override void WndProc(ref Message m)
      {
      // Left presses and double-clicks inside the button never reach the base combo box, so it
      // does not react to them. Every other message is handled by the base first, so the button is
      // painted over whatever the base drew.
      if ((m.Msg != WM_LBUTTONDOWN && m.Msg != WM_LBUTTONDBLCLK) ||
          !m_ButtonRectangle.Contains(LParamToPoint((int)m.LParam)))
        {
        //Call base first so that combo box is filled!
        base.WndProc(ref m);
        if (m.Msg == WM_PAINT)
          {
          using (var graphics = Graphics.FromHwnd(m.HWnd))
            {
            DoPaint(graphics);
            System.Console.WriteLine(m.Msg);
            }
          }
        }
      // A press inside the button only marks it pressed; the click is raised on release.
      if (m.Msg == WM_LBUTTONDOWN &&
          m_ButtonRectangle.Contains(LParamToPoint((int)m.LParam)))
        this.MousePressed = true;

      // Every left-button release clears the pressed state, wherever it happens. Only a release
      // inside the button counts as a click, whether or not the press started there.
      if (m.Msg == WM_LBUTTONUP)
        {
        this.MousePressed = false;
        if (m_ButtonRectangle.Contains(Vellalia.Windows.Forms.DataGridViewParts.DataGridViewComboBoxWithButtonEditingControl.LParamToPoint((int)m.LParam)))
          OnButtonClick();
        }
      }

    private void DoPaint(Graphics graphics)
      {
      // Storing the returned rectangle keeps the hit area in step with what was drawn. Until the
      // first WM_PAINT it is empty and no point falls inside it.
      m_ButtonRectangle = PaintButton(graphics, m_ButtonClientRectangle);
      }

    internal delegate void ButtonClickDelegate();

    /// <summary>
    /// Set by the cell when editing starts; while it is null a button click does nothing.
    /// </summary>
    internal ButtonClickDelegate ButtonClick
      {
      get { return m_ButtonClick; }
      set
        {
        m_ButtonClick = value;
        }
      }
    private void OnButtonClick()
      {
      if (ButtonClick != null)
        ButtonClick();
      }

    private ButtonClickDelegate m_ButtonClick;

    private bool m_MousePressed;
    protected bool MousePressed
      {
      get { return m_MousePressed; }
      private set
        {
        if (m_MousePressed != value)
          {
          m_MousePressed = value;
          // Only the button area is invalidated when the pressed state changes.
          Invalidate(m_ButtonRectangle);
          }
        }
      }

    protected override void OnMouseLeave(System.EventArgs e)
      {
      base.OnMouseLeave(e);
      this.MousePressed = false;
      this.DrawHotButton = false;
      }

    protected override void OnLeave(System.EventArgs e)
      {
      base.OnLeave(e);
      this.MousePressed = false;
      this.DrawHotButton = false;
      }

    protected override void OnMouseMove(MouseEventArgs e)
      {
      base.OnMouseMove(e);
      this.DrawHotButton = m_ButtonRectangle.Contains(e.Location);
      }

    private bool m_DrawHotButton;
    protected bool DrawHotButton
      {
      get { return m_DrawHotButton; }
      set
        {
        if (m_DrawHotButton != value)
          {
          // When changing drawing state, the button has to be repainted
          m_DrawHotButton = value;
          Invalidate();
          }
        }
      }
    }
  }
