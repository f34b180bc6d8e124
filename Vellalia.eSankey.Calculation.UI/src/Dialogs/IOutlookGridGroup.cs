/*
 * A comparable, cloneable row group in a DataGridView, with label, value, column, collapsed state,
 * item count and height.
 */
using System;
using System.Windows.Forms;

namespace Vellalia.eSankey.Calculation.UI.Dialogs
{
  public interface IOutlookGridGroup : IComparable, ICloneable
  {
    string Text { get; set; }
    object Value { get; set; }
    bool Collapsed { get; set; }
    DataGridViewColumn Column { get; set; }
    int ItemCount { get; set; }
    int Height { get; set; }
  }
}
