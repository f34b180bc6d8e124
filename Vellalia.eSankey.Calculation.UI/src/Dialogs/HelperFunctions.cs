using System;
using System.Windows.Forms;
using Vellalia.eSankey.Calculation.DomainModel.Nets;
using Vellalia.eSankey.Calculation.UI.Entries;

namespace Vellalia.eSankey.Calculation.UI.Dialogs
{
    public static class HelperFunctions
    {
        /// <summary>
        /// Fills an insert menu with the most recently used entries (at most maxEntries, newest
        /// first, each tagged with its MruEntry and shown with the image at entryImageIndex), a
        /// separator and a "Search..." item. enabled decides whether the recently used entries can
        /// be picked. Without a capability the menu stays empty.
        /// </summary>
        public static void CreateMruMenu(ExtensionType capabilities, IMruEntryCollection mruEntries, ToolStripItemCollection items,
            ImageList imageList, int entryImageIndex, EventHandler insertClick, EventHandler searchClick, bool enabled, int maxEntries)
        {
            items.Clear();
            if (capabilities == ExtensionType.None)
            {
                return;
            }
            var count = mruEntries == null ? 0 : Math.Min(mruEntries.Count, maxEntries);
            for (var i = 0; i < count; i++)
            {
                var mruEntry = mruEntries[i];
                var item = new ToolStripMenuItem(mruEntry.ToString(), GetImage(imageList, entryImageIndex), insertClick)
                {
                    Tag = mruEntry,
                    Enabled = enabled
                };
                items.Add(item);
            }
            if (count > 0)
            {
                items.Add(new ToolStripSeparator());
            }
            items.Add(new ToolStripMenuItem("Search...", null, searchClick));
        }

        public static void CreateMruMenu(ExtensionType capabilities, IMruEntryCollection mruEntries, ToolStripItemCollection items,
            ImageList imageList, ExtensionType entryImageIndex, EventHandler insertClick, EventHandler searchClick, bool enabled, int maxEntries)
        {
            CreateMruMenu(capabilities, mruEntries, items, imageList, (int)entryImageIndex, insertClick, searchClick, enabled, maxEntries);
        }

        private static System.Drawing.Image GetImage(ImageList imageList, int index)
        {
            return imageList != null && index >= 0 && index < imageList.Images.Count ? imageList.Images[index] : null;
        }
    }
}
