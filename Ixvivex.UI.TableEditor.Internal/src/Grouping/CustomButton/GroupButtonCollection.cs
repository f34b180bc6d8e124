/*
 * Holds the row buttons in a lazily created dictionary keyed by grid row index, and answers
 * lookups both by row and by point.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Ixvivex.UI.TableEditor.Internal.Grouping.CustomButton
{
    public class GroupButtonCollection
    {
        Dictionary<int, GroupButton> m_Buttons;
        Dictionary<int, GroupButton> ButtonsByRowId
        {
            get
            {
                if (m_Buttons == null)
                {
                    m_Buttons = new Dictionary<int, GroupButton>();
                }
                return m_Buttons;
            }
        }

        public bool ExistsForGroup(int rowIndex)
        {
            return ButtonsByRowId.ContainsKey(rowIndex);
        }

        /// <summary>
        /// An existing entry is replaced only when the new button's bounds differ according to
        /// GroupButton.CompareTo, so re-adding a button at the same position keeps the original.
        /// </summary>
        public void Add(int rowId, GroupButton button)
        {
            if (!ButtonsByRowId.ContainsKey(rowId))
            {
                ButtonsByRowId.Add(rowId, button);
                return;
            }
            if (ButtonsByRowId[rowId].CompareTo(button.Bounds) != 0)
            {
                ButtonsByRowId[rowId] = button;
            }
            
        }

        public void Clear()
        {
            // Values are copied before clearing, so the dictionary is already empty when each
            // button unhooks from the grid.
            var toDispose = ButtonsByRowId.Values.ToArray();
            ButtonsByRowId.Clear();

            foreach (var button in toDispose)
            {
                button.Dispose();
            }
        }


        public bool IsButtonPosition(Point point, out GroupButton result)
        {
            // Returns the first hit in dictionary order, with inclusive edges as in
            // GroupButton.IsMouseInButtonBoundary.
            foreach (var button in ButtonsByRowId.Values)
            {
                if (point.X >= button.X && point.X <= button.Right && point.Y >= button.Y && point.Y <= button.Bottom)
                {
                    result = button;
                    return true;
                }
            }

            result = null;
            return false;
        }

        public GroupButton this[int groupRowIndex]
        {
            // Throws KeyNotFoundException for a row that has no button; check ExistsForGroup
            // first.
            get { return ButtonsByRowId[groupRowIndex]; }
            set { ButtonsByRowId[groupRowIndex] = value; }
        }
    }
}
