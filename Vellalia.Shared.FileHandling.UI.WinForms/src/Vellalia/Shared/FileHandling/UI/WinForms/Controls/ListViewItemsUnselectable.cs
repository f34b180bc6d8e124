/*
 * A ListView that swallows mouse-button messages landing outside any item, so clicks on empty
 * space never reach the base control, and that can rebuild its native handle on request.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Vellalia.Shared.FileHandling.UI.WinForms.Controls
{
    public partial class ListViewItemsUnselectable : ListView
    {
        public ListViewItemsUnselectable()
        {
            this.DoubleBuffered = true;
        }
        protected override void WndProc(ref Message m)
        {
            if (m.Msg >= 0x201 && m.Msg <= 0x209) //mouse messages
            {
                // Point(int) takes X from the low 16 bits and Y from the high 16 bits, so an
                // LParam of 0x00140032 gives X=50, Y=20.
                var pos = new Point(unchecked((int)m.LParam.ToInt64()));
                var info = HitTest(pos);
                switch (info.Location)
                {
                    case ListViewHitTestLocations.None:
                    case ListViewHitTestLocations.AboveClientArea:
                    case ListViewHitTestLocations.BelowClientArea:
                    case ListViewHitTestLocations.LeftOfClientArea:
                    case ListViewHitTestLocations.RightOfClientArea:
                        // Returning without calling base drops the message entirely.
                        return;
                }
            }
            base.WndProc(ref m);
        }

        public void RefreshGroups()
        {
            this.RecreateHandle();
        }
    }
}
