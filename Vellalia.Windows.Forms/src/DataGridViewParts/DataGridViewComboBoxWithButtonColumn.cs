/*
 * Defines a grid column whose cells are the button combo box cells and which starts read-only.
 */
using System;
using System.Windows.Forms;

namespace Vellalia.Windows.Forms.DataGridViewParts
  {
  public class DataGridViewComboBoxWithButtonColumn : DataGridViewColumn
    {
    public DataGridViewComboBoxWithButtonColumn()
      : base(new DataGridViewComboBoxWithButtonCell())
      {
      ReadOnly = true;
      }

    public override DataGridViewCell CellTemplate
      {
      get
        {
        return base.CellTemplate;
        }
      set
        {
        // Only button combo box cells are accepted as the template; null or any other cell type
        // throws ArgumentException.
        if (value == null ||
            !(value is DataGridViewComboBoxWithButtonCell))
          {
          throw new ArgumentException("Invalid cell type");
          }
        base.CellTemplate = value;
        }
      }
    }
  }
