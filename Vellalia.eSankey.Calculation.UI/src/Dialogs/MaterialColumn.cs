/*
 * Defines a grid column whose cells come from a MaterialCell template and that carries two
 * ImageList and column-index pairs, held as plain auto-properties that nothing in this class
 * reads.
 */
using System;
using System.Windows.Forms;

namespace Vellalia.eSankey.Calculation.UI.Dialogs
{
    [Serializable]
    public class MaterialColumn : DataGridViewColumn
    {
        public ImageList ImageListLeft { get; set; }
        public int ColumnIndexLeft { get; set; }
        public ImageList ImageListRight { get; set; }
        public int ColumnIndexRight { get; set; }

        public MaterialColumn() : base(new MaterialCell())
        {
        }

        public override DataGridViewCell CellTemplate
        {
            get
            {
                return base.CellTemplate;
            }
            // A null template is accepted; any cell whose runtime type is not assignable from
            // MaterialCell throws InvalidCastException before the base template changes.
            set
            {
                // Ensure that the cell used for the template is a MaterialCell.
                if (value != null && !value.GetType().IsAssignableFrom(typeof(MaterialCell)))
                {
                    throw new InvalidCastException("Must be a Material Cell");
                }
                base.CellTemplate = value;
            }
        }
    }
}
