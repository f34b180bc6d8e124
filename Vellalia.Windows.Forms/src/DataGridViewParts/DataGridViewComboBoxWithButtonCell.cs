/*
 * Draws a clickable button over a selected combo box cell in a DataGridView and turns mouse
 * presses on it into a button click. Paint asks a helper to draw the button and keeps the
 * rectangle it returns. The mouse handlers hit-test against that rectangle, so no click can count
 * before the cell has been painted once. A press starts on mouse down inside the button and fires
 * OnButtonClick on mouse up inside it, while leaving the cell clears the pressed and hot states.
 * When editing begins and the grid's editing control is the button-aware combo box, its button
 * click is routed to the same method.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace Vellalia.Windows.Forms.DataGridViewParts
  {
  public class DataGridViewComboBoxWithButtonCell : DataGridViewComboBoxCell
    {
    public override Type EditType
      {
      get { return typeof(DataGridViewComboBoxEditingControl); }
      }

    public override void InitializeEditingControl(int rowIndex,
      object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
      {
      base.InitializeEditingControl(rowIndex,
        initialFormattedValue, dataGridViewCellStyle);
      // The grid creates its editing control from EditType. The cast yields null for any other
      // control type, and then no click handler is attached.
      var ctl = this.DataGridView.EditingControl as DataGridViewComboBoxWithButtonEditingControl;
      if (ctl != null)
        {
        ctl.ButtonClick = this.OnButtonClick;
        }
      }

    public Image ButtonImage { get; set; }

    private Rectangle m_LastButtonRectangle;
    private bool m_MousePressed;
    private bool m_DrawHotButton;
    /// <summary>
    /// Changes go through this setter so the cell is repainted only when the hot state actually
    /// flips, not on every mouse move.
    /// </summary>
    private bool DrawHotButton
      {
      get { return m_DrawHotButton; }
      set
        {
        if (m_DrawHotButton != value)
          {
          m_DrawHotButton = value;
          this.DataGridView.InvalidateCell(this);
          }
        }
      }

    /// <summary>
    /// Only draw the button on selected cells
    /// </summary>
    protected virtual bool CanDrawButton(DataGridViewElementStates elementState, int rowIndex)
      {
      return (elementState & DataGridViewElementStates.Selected) == DataGridViewElementStates.Selected;
      }

    protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
      DataGridViewElementStates elementState, object value, object formattedValue,
      string errorText, DataGridViewCellStyle cellStyle,
      DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
      {
      base.Paint(graphics, clipBounds, cellBounds, rowIndex, elementState, value,
        formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);

      //Draw the button if the cell is selected
      if (CanDrawButton(elementState, rowIndex))
        {
        int buttonWidth = SystemInformation.HorizontalScrollBarArrowWidth;
        //Calculate the button's rectangle
        var rect = new Rectangle(cellBounds.Location, new Size(cellBounds.Width - 1, cellBounds.Height - 1));
        // Example: a cell 100 by 22 pixels with a 17 pixel scroll arrow gives rect 99 by 21. The
        // button rectangle is then 80 wide and 20 high, starting at the cell's left edge one pixel
        // down.
        Rectangle buttonRect = new Rectangle(rect.X - 0, rect.Y + 1, rect.Width - buttonWidth - 2, rect.Height - 1);
        // The helper's result, not buttonRect, is stored and becomes the hit area for all the
        // mouse handlers.
        if (this.ButtonImage == null)
          m_LastButtonRectangle = DataGridViewComboBoxWithButtonHelper.PaintButton(graphics, buttonRect, cellBounds.Height - 1, this.m_MousePressed, this.DrawHotButton);
        else
          m_LastButtonRectangle = DataGridViewComboBoxWithButtonHelper.PaintButton(graphics, buttonRect, cellBounds.Height - 1, this.m_MousePressed, this.DrawHotButton, this.ButtonImage);
        }
      }

    protected override void OnMouseDown(DataGridViewCellMouseEventArgs e)
      {
      base.OnMouseDown(e);

      // A press is only tracked for the left button on a selected cell, and only inside the
      // rectangle from the last paint.
      if (this.Selected &&
          e.Button == MouseButtons.Left &&
          m_LastButtonRectangle.Contains(e.Location))
        m_MousePressed = true;
      }

    protected bool ClickedOnButton(Point point)
      {
      return m_LastButtonRectangle.Contains(point);
      }

    protected override void OnMouseClick(DataGridViewCellMouseEventArgs e)
      {
      // Clicks inside the button are swallowed so the grid does not treat them as ordinary cell
      // clicks. The button action itself is raised from OnMouseUp.
      if (!m_LastButtonRectangle.Contains(e.Location))
        {
        // Only forward the event if it did not occur in the button
        base.OnMouseClick(e);
        }
      }

    protected override void OnMouseUp(DataGridViewCellMouseEventArgs e)
      {
      base.OnMouseUp(e);
      // A click fires only if the press began inside the button and the release also lands inside
      // it on a still-selected cell. The pressed flag is cleared either way.
      if (m_MousePressed && this.Selected && m_LastButtonRectangle.Contains(e.Location))
        OnButtonClick();

      m_MousePressed = false;
      }

    /// <summary>
    /// Does nothing here; a derived cell overrides it to act on the button. The editing control's
    /// click is also routed here.
    /// </summary>
    protected virtual void OnButtonClick()
      {
      }

    protected override void OnMouseLeave(int rowIndex)
      {
      base.OnMouseLeave(rowIndex);
      // The states are reset only for a selected cell, the only kind on which the default
      // CanDrawButton shows the button.
      if (this.Selected)
        {
        this.m_MousePressed = false;
        this.DrawHotButton = false;
        }
      }

    protected override void OnLeave(int rowIndex, bool throughMouseClick)
      {
      base.OnLeave(rowIndex, throughMouseClick);
      this.m_MousePressed = false;
      this.DrawHotButton = false;
      }

    protected override void OnMouseMove(DataGridViewCellMouseEventArgs e)
      {
      base.OnMouseMove(e);
      this.DrawHotButton = this.Selected && m_LastButtonRectangle.Contains(e.Location);
      }

    protected static int ButtonWidth
      {
      get { return 20; }
      }

    /// <summary>
    /// DataGridView makes new cells by cloning the column's cell template, and base.Clone does not
    /// know about ButtonImage. The image must be copied here or cloned cells would lose it.
    /// </summary>
    public override object Clone()
      {
      var result = base.Clone();
      ((DataGridViewComboBoxWithButtonCell)result).ButtonImage = this.ButtonImage;
      return result;
      }
    }
  }
