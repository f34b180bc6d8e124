/*
 * Defines a grid column whose cells are ColorButtonCell instances, built from a ColorButtonCell
 * template in the constructor and checked whenever a new template is assigned.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Vellalia.eSankey.Calculation.UI.Dialogs
{
    [Serializable]
    public class ColorButtonColumn : DataGridViewColumn
    {
        public ColorButtonColumn() : base(new ColorButtonCell())
        {
        }

        public override DataGridViewCell CellTemplate
        {
            get
            {
                return base.CellTemplate;
            }
            // A null template is accepted; any other cell whose runtime type is not assignable
            // from ColorButtonCell throws InvalidCastException before the base template changes.
            set
            {
                // Ensure that the cell used for the template is a ColorButtonCell.
                if (value != null &&
                    !value.GetType().IsAssignableFrom(typeof(ColorButtonCell)))
                {
                    throw new InvalidCastException("Must be a Color Button Cell");
                }
                base.CellTemplate = value;
            }
        }
    }
}
