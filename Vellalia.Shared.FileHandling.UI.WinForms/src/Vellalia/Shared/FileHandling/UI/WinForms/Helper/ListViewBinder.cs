/*
 * Mirrors the storage list in a list view by listening to its ListChanged event. An ItemChanged
 * for a row already shown updates that item in place. Any other change rebuilds all items and
 * reselects the storage that was selected before.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Vellalia.Shared.FileHandling.Storages;

namespace Vellalia.Shared.FileHandling.UI.WinForms.Helper
{
    /// <summary>
    /// Shows the storages as list view items (title, subtitle, the controller as Tag) and keeps
    /// the items in step with the list.
    /// </summary>
    internal class ListViewBinder
    {
        private readonly ListView m_ListView;
        private readonly ObservableBindingListCollection<IStorageController> m_Storages;

        public ListViewBinder(ListView listView, ObservableBindingListCollection<IStorageController> storages)
        {
            m_ListView = listView;
            m_Storages = storages;
            m_Storages.ListChanged += Storages_ListChanged;
            RebuildItems();
        }

        public static IStorageController GetDataItem(ListViewItem item)
        {
            // Returns null for a null item or for a Tag that is not a storage controller.
            return item?.Tag as IStorageController;
        }

        public IStorageController GetSelectedStorage()
        {
            // With several items selected, only the first counts.
            return m_ListView.SelectedItems.Count > 0 ? GetDataItem(m_ListView.SelectedItems[0]) : null;
        }

        /// <summary>
        /// Selects the storage's item; null clears the selection.
        /// </summary>
        public void SelectStorageInListView(IStorageController storage)
        {
            foreach (ListViewItem item in m_ListView.Items)
            {
                // A null storage deselects every item; matching uses Equals, not reference
                // identity.
                item.Selected = storage != null && Equals(GetDataItem(item), storage);
            }
        }

        private void Storages_ListChanged(object sender, ListChangedEventArgs e)
        {
            // A changed storage only updates its texts, so the selection is kept.
            if (e.ListChangedType == ListChangedType.ItemChanged && e.NewIndex >= 0 && e.NewIndex < m_ListView.Items.Count)
            {
                // View index and list index agree because RebuildItems adds the items in list
                // order.
                UpdateItem(m_ListView.Items[e.NewIndex], m_Storages[e.NewIndex]);
                m_ListView.Invalidate();
            }
            else
            {
                // Covers adds, removes, moves and resets, plus an ItemChanged whose index falls
                // outside the view.
                RebuildItems();
            }
        }

        private void RebuildItems()
        {
            // The selection has to be read before Items.Clear discards it.
            var selectedStorage = GetSelectedStorage();
            m_ListView.BeginUpdate();
            m_ListView.Items.Clear();
            foreach (var storage in m_Storages.ToList())
            {
                var item = new ListViewItem { Tag = storage };
                // The second sub-item is needed so that UpdateItem can write the subtitle to
                // SubItems[1].
                item.SubItems.Add(string.Empty);
                UpdateItem(item, storage);
                m_ListView.Items.Add(item);
                item.Selected = Equals(storage, selectedStorage);
            }
            m_ListView.EndUpdate();
        }

        private static void UpdateItem(ListViewItem item, IStorageController storage)
        {
            // The Tag is set again so that an in-place update also picks up a different object now
            // stored at that index.
            item.Tag = storage;
            item.Text = storage.DisplayTitle;
            item.SubItems[1].Text = storage.DisplaySubTitle;
            item.ToolTipText = storage.DisplaySubTitle;
        }
    }
}
