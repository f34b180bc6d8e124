/*
 * Lets a DataGridView column hold DateTime values that are shown as short dates and edited in a
 * date picker. The grid asks the cell for its EditType, creates a CalendarEditingControl and calls
 * InitializeEditingControl, which loads the cell's value into the picker. When the value is not a
 * DateTime, the picker starts at the current time instead. Each change in the picker marks the
 * control as changed and tells the grid the current cell is dirty. The grid then reads the edited
 * value back as text through EditingControlFormattedValue.
 */
using System;
using System.Windows.Forms;

namespace Ixvivex.UI.TableEditor.Internal.ColumnTypes
{
  /// <summary>
  /// Date cell shown as text and edited with a date picker.
  /// </summary>
  internal class CalendarCell : DataGridViewTextBoxCell
  {
    public CalendarCell()
    {
      // The short-date pattern of the current culture, matching the picker's Short format so the
      // cell text and the editor show the same form.
      Style.Format = "d";
    }

    public override Type EditType
    {
      get { return typeof(CalendarEditingControl); }
    }

    public override Type ValueType
    {
      get { return typeof(DateTime); }
    }

    public override object DefaultNewRowValue
    {
      get { return DateTime.Now; }
    }

    public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
    {
      base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
      var control = (CalendarEditingControl)DataGridView.EditingControl;
      var value = GetValue(rowIndex);
      // A value that is not a DateTime, such as null in an empty cell, makes the picker start at
      // the current date and time.
      control.Value = value is DateTime ? (DateTime)value : DateTime.Now;
    }
  }

  /// <summary>
  /// The date picker that edits a CalendarCell.
  /// </summary>
  internal class CalendarEditingControl : DateTimePicker, IDataGridViewEditingControl
  {
    private bool m_ValueChanged;

    public CalendarEditingControl()
    {
      Format = DateTimePickerFormat.Short;
    }

    public DataGridView EditingControlDataGridView { get; set; }

    public int EditingControlRowIndex { get; set; }

    public bool EditingControlValueChanged
    {
      get { return m_ValueChanged; }
      set { m_ValueChanged = value; }
    }

    public object EditingControlFormattedValue
    {
      // The picker's value as short-date text in the current culture.
      get { return Value.ToShortDateString(); }
      set
      {
        // Values that are not strings are ignored; text that DateTime.Parse cannot read throws a
        // FormatException.
        var text = value as string;
        if (text != null)
        {
          Value = DateTime.Parse(text);
        }
      }
    }

    public Cursor EditingPanelCursor
    {
      get { return Cursor; }
    }

    public bool RepositionEditingControlOnValueChange
    {
      get { return false; }
    }

    public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
    {
      return EditingControlFormattedValue;
    }

    public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
    {
      Font = dataGridViewCellStyle.Font;
      CalendarForeColor = dataGridViewCellStyle.ForeColor;
      CalendarMonthBackground = dataGridViewCellStyle.BackColor;
    }

    public bool EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey)
    {
      // The picker keeps the keys it moves through the date with.
      switch (keyData & Keys.KeyCode)
      {
        case Keys.Left:
        case Keys.Up:
        case Keys.Down:
        case Keys.Right:
        case Keys.Home:
        case Keys.End:
        case Keys.PageDown:
        case Keys.PageUp:
          return true;
        default:
          // Any other key goes to the picker only when the grid does not claim it.
          return !dataGridViewWantsInputKey;
      }
    }

    public void PrepareEditingControlForEdit(bool selectAll)
    {
    }

    protected override void OnValueChanged(EventArgs eventargs)
    {
      // Without NotifyCurrentCellDirty the grid would not see the cell as edited, and the new date
      // would not be committed.
      m_ValueChanged = true;
      // The value can change before a grid has been assigned to the control, so the grid is
      // checked for null first.
      if (EditingControlDataGridView != null)
      {
        EditingControlDataGridView.NotifyCurrentCellDirty(true);
      }
      base.OnValueChanged(eventargs);
    }
  }
}
