/*
 * Decides whether a grid row stands for a group by checking whether its bound item implements
 * IGroupRow.
 */
using System.Windows.Forms;
using Ixvivex.UI.TableEditor.Grouping;

namespace Ixvivex.UI.TableEditor.Internal.Grouping
{
    public static class Helper
    {
        public static bool IsGroupRow(DataGridView gridView, int rowIndex)
        {
            if (gridView.GetCurrencyManagerPosition() == -1)
            {
                return false;
            }

            // -1 is the header row index in grid events; indexing Rows with it would throw.
            if (rowIndex == -1) { return false; }
            return gridView.Rows[rowIndex].DataBoundItem is IGroupRow;
        }
    }
}
