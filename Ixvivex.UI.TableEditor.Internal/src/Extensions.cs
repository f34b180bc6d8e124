/*
 * Small helpers on DataGridView and its row pre-paint arguments, used for row-style parameters and
 * for checks on the binding position.
 */
using System.Windows.Forms;

namespace Ixvivex.UI.TableEditor.Internal
{
    public static class Extensions
    {
        public static bool IsSelected(this DataGridViewRowPrePaintEventArgs e)
        {
            // This is an exact comparison: it is true only when the state is precisely Displayed,
            // Selected and Visible, so any extra flag such as Frozen gives false.
            return e.State == (DataGridViewElementStates.Displayed | DataGridViewElementStates.Selected | DataGridViewElementStates.Visible);
        }

        public static bool IsEvenRow(this DataGridViewRowPrePaintEventArgs e)
        {
            // Rows 0 and 2 count as even; row 3 is odd.
            return e.RowIndex % 2 == 0;
        }

        public static bool TryGetImageColumn(this DataGridView dgv, out DataGridViewImageColumn imageColumn)
        {
            // Returns the first image column in column order.
            foreach (var column in dgv.Columns)
            {
                if (column is DataGridViewImageColumn)
                {
                    imageColumn = (DataGridViewImageColumn) column;
                    return true;
                }
            }

            imageColumn = null;
            return false;
        }

        /// <summary>
        /// Returns the BindingSource's current position, which is -1 when it has no current item.
        /// Any other data source, including null, gives 0.
        /// </summary>
        public static int GetCurrencyManagerPosition(this DataGridView gridView)
        {
            var source = gridView.DataSource as BindingSource;
            if (source != null)
            {
                return source.CurrencyManager.Position;
            }
            return 0;
        }
    }
}
