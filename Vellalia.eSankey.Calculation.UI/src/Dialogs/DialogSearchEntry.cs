/*
 * Lets the user pick one entry from rows the caller adds to ListView before showing the form. When
 * the form is shown, it takes a snapshot of those rows. Each change of the search text rebuilds
 * the list from that snapshot. The OK button, Enter and a double click all go through Accept.
 * Accept closes the form with OK only when the selected row carries an entry. It stores that entry
 * in SelectedMaterial and adds it to the recently used collection when one was given.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Vellalia.eSankey.Calculation.DomainModel.Entries;
using Vellalia.eSankey.Calculation.UI.Entries;

namespace Vellalia.eSankey.Calculation.UI.Dialogs
{
    /// <summary>
    /// Lets the user pick an entry from ListView, narrowed down by the text typed into the search
    /// box. The entry picked with OK becomes SelectedMaterial and the most recently used one.
    /// </summary>
    public class DialogSearchEntry : Form
    {
        private readonly IMruEntryCollection m_MruEntries;
        private readonly TextBox m_SearchBox;
        /// <summary>
        /// Null until OnShown, so a TextChanged raised before the form is shown filters nothing.
        /// </summary>
        private ListViewItem[] m_AllItems;

        public DialogSearchEntry(IMruEntryCollection mruEntries)
        {
            m_MruEntries = mruEntries;
            Text = "Select Entry";
            Name = "DialogSearchEntry";
            ClientSize = new System.Drawing.Size(400, 360);
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;

            m_SearchBox = new TextBox { Dock = DockStyle.Top, Name = "searchBox" };
            m_SearchBox.TextChanged += (sender, args) => ApplyFilter();
            ListView = new ListView
            {
                Dock = DockStyle.Fill,
                View = View.Details,
                FullRowSelect = true,
                MultiSelect = false,
                HideSelection = false,
                Name = "listView"
            };
            ListView.Columns.Add("Entry", 260);
            ListView.Columns.Add("Unit", 100);
            ListView.DoubleClick += (sender, args) => Accept();

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            // OK gets no DialogResult, so clicking it does not close the form by itself. Accept
            // closes the form only when a row with an entry is selected.
            var ok = new Button { Text = "OK" };
            ok.Click += (sender, args) => Accept();
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            AcceptButton = ok;
            CancelButton = cancel;

            // The Fill list is added first, so the search box docks at the top and the buttons at
            // the bottom around it.
            Controls.Add(ListView);
            Controls.Add(m_SearchBox);
            Controls.Add(buttons);
        }

        public ListView ListView { get; }

        public IEntry SelectedMaterial { get; private set; }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Only rows present at this moment make up the full set. A row added later is not in
            // the snapshot and is lost at the next filter.
            m_AllItems = ListView.Items.Cast<ListViewItem>().ToArray();
            m_SearchBox.Focus();
        }

        private void ApplyFilter()
        {
            if (m_AllItems == null)
            {
                return;
            }
            var text = m_SearchBox.Text.Trim();
            ListView.BeginUpdate();
            ListView.Items.Clear();
            // An empty or all-blank search shows every row. Otherwise the row's text must contain
            // the trimmed text, ignoring case: " st " becomes "st" and keeps "Cast iron".
            ListView.Items.AddRange(m_AllItems.Where(i => text.Length == 0 || i.Text.IndexOf(text, StringComparison.CurrentCultureIgnoreCase) >= 0).ToArray());
            ListView.EndUpdate();
        }

        private void Accept()
        {
            // With no selection, or a selected row of another ListViewItem type, the cast gives
            // null and the form stays open.
            var item = ListView.SelectedItems.Cast<ListViewItem>().FirstOrDefault() as MaterialListViewItem;
            if (item?.Material == null)
            {
                return;
            }
            SelectedMaterial = item.Material;
            m_MruEntries?.Add(item.Material);
            DialogResult = DialogResult.OK;
        }
    }
}
