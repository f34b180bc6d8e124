/*
 * Adds shared behaviour to a DataGridView: fixed selection and styling, an optional right-click
 * Delete menu, confirmation before deletions, error dialogs, and per-column rules held as
 * SupportActivity entries. Callers fill SupportActivities with column-index and activity pairs.
 * The grid events then use that list to seed new rows, keep name columns unique, fill empty dates
 * and block flagged deletions. With a parent grid bound to a BindingSource, moving in the parent
 * copies its current row's GUID into the ParentGuid entries, so new child rows inherit it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.Drawing;

namespace Vellalia.eSankey.Calculation.UI.Dialogs
{
    /// <summary>
    /// Holds one rule for one grid column: the column index it targets, what to do there, an
    /// optional text (a default value, uniqueness fallback or delete-refusal message) and, for
    /// ParentGuid rules, the GUID to stamp into new rows.
    /// </summary>
    public class SupportActivity
    {
        private int column;
        public int Column { get { return column; } }

        private SupportActivityTypes activity = SupportActivityTypes.Nothing;
        public SupportActivityTypes Activity { get { return activity; } }

        private string text = string.Empty;
        public string Text { get { return text; } }

        private Guid parentGuid = Guid.Empty;
        public Guid ParentGUID { get { return parentGuid; } set { parentGuid = value; } }

        public SupportActivity(int aColumn, SupportActivityTypes anActivity)
        {
            column = aColumn;
            activity = anActivity;
            text = string.Empty;
        }

        public SupportActivity(int aColumn, SupportActivityTypes anActivity, string aText)
        {
            column = aColumn;
            activity = anActivity;
            text = aText;
        }

        public SupportActivity(int aColumn, SupportActivityTypes anActivity, Guid aParentGuid)
        {
            column = aColumn;
            activity = anActivity;
            parentGuid = aParentGuid;
        }
    }

    public class DataGridSupport
    {
        private DataGridView dataGridView;
        private DataGridView parentDataGridView;

        public DataGridSupport(DataGridView aDataGridView)
        {
            dataGridView = aDataGridView;
            // Passing false leaves the context menu without a Delete item; a later call to
            // InitializeDataGridView(true) adds it.
            InitializeDataGridView(false);
        }
        
        public DataGridSupport(DataGridView aDataGridView, DataGridView aParentDataGridView)
        {
            dataGridView = aDataGridView;
            parentDataGridView = aParentDataGridView;
            InitializeDataGridView(false);
        }

        private List<SupportActivity> supportActivities = new List<SupportActivity>();
        /// <summary>
        /// The list is read on every relevant grid event, so later changes take effect at once;
        /// several entries may target the same column.
        /// </summary>
        public List<SupportActivity> SupportActivities { get { return supportActivities; } }


        /// <summary>
        /// Only ParentGuid entries for the given column are changed; any other activity argument
        /// leaves the list as it was.
        /// </summary>
        public void UpdateSupportActivity(int aColumn, SupportActivityTypes anActivity, Guid aGuid)
        {
            foreach (SupportActivity sa in supportActivities)
            {
                if (anActivity == SupportActivityTypes.ParentGuid && sa.Column == aColumn && sa.Activity == anActivity)
                {
                    sa.ParentGUID = aGuid;
                }
            }
        }

        public void InitializeDataGridView(bool allowDelete)
        {
            // Property Settings for all DataGridViews
            dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dataGridView.RowHeadersVisible = false;
            dataGridView.EnableHeadersVisualStyles = false;
            dataGridView.MultiSelect = false;
            dataGridView.AlternatingRowsDefaultCellStyle.BackColor = Color.Ivory;
            // Each call replaces any earlier menu with a new one.
            dataGridView.ContextMenu = CreateMenu(allowDelete);

            // Attach Event Handler
            dataGridView.DefaultValuesNeeded -= new DataGridViewRowEventHandler(dataGridView_DefaultValuesNeeded);
            // Each handler is removed before it is added so that repeated calls do not attach it
            // twice; removing a handler that is not attached does nothing.
            dataGridView.DefaultValuesNeeded += new DataGridViewRowEventHandler(dataGridView_DefaultValuesNeeded);
            dataGridView.CellEndEdit -= new DataGridViewCellEventHandler(dataGridView_CellEndEdit);
            dataGridView.CellEndEdit += new DataGridViewCellEventHandler(dataGridView_CellEndEdit);
            dataGridView.UserDeletingRow -= new DataGridViewRowCancelEventHandler(dataGridView_UserDeletingRow);
            dataGridView.UserDeletingRow += new DataGridViewRowCancelEventHandler(dataGridView_UserDeletingRow);
            dataGridView.DataError -= new DataGridViewDataErrorEventHandler(DataGridView_DataError);
            dataGridView.DataError += new DataGridViewDataErrorEventHandler(DataGridView_DataError);
            dataGridView.MouseDown -= new MouseEventHandler(DataGridView_MouseDown);
            dataGridView.MouseDown += new MouseEventHandler(DataGridView_MouseDown);
            // The parent hook is made only if the parent's data source is a BindingSource at the
            // time of this call; without it, ParentGuid entries keep the GUID they were given.
            if (parentDataGridView != null && parentDataGridView.DataSource != null && parentDataGridView.DataSource is BindingSource)
            {
                (parentDataGridView.DataSource as BindingSource).PositionChanged -= new EventHandler(DataGridView_PositionChanged);
                (parentDataGridView.DataSource as BindingSource).PositionChanged += new EventHandler(DataGridView_PositionChanged);
            }
        }

        private void DataGridView_MouseDown(object sender, MouseEventArgs e)
        {
            // The menu is shown only when it has items, so a grid set up without delete gets no
            // popup.
            if (e.Button == MouseButtons.Right && (dataGridView.ContextMenu != null && dataGridView.ContextMenu.MenuItems.Count > 0))
            {
                dataGridView.ContextMenu.Show(dataGridView, e.Location);
            }
        }

        private bool CanDelete(DataGridViewRow row, out string message)
        {
            message = string.Empty;
            bool result = true;
            // A column with a CheckDelete entry that holds true blocks deletion. The inner break
            // ends only that column's search, so when several columns block, the message is that
            // of the last one.
            for (int colIdx = 0; colIdx < dataGridView.ColumnCount; colIdx++)
            {
                foreach (SupportActivity sa in supportActivities)
                {
                    if (sa.Column == colIdx && sa.Activity == SupportActivityTypes.CheckDelete)
                    {
                        object obj = row.Cells[colIdx].Value;
                        // Null and DBNull count as false; any other value that is not a bool makes
                        // the cast throw.
                        if (obj != null && obj != null && !(obj is DBNull) && (bool)obj)
                        {
                            result = false;
                            message = sa.Text;
                            break;
                        }
                    }

                }
            }
            return result;
        }

        private ContextMenu CreateMenu(bool allowDelete)
        {
            // setup menu strip
            ContextMenu conMenu = new ContextMenu();

            if (allowDelete)
            {
                // setup "Delete" command
                MenuItem delete = new MenuItem("Delete...", new System.EventHandler(this.Delete_Command));
                conMenu.MenuItems.Add(delete);
            }

            return conMenu;
        }

        private bool UserWantDelete()
        {
            return MessageBox.Show("Delete Selected Item?", "Question", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK;
        }

        // command for ContextMenu
        public void Delete_Command(object sender, EventArgs e)
        {
            // Ending the edit first commits a pending cell change, so CanDelete sees the current
            // values.
            dataGridView.EndEdit();
            // With MultiSelect off there is at most one selected row, and the placeholder new row
            // is never deleted.
            if (dataGridView.SelectedRows.Count >= 1 && !dataGridView.SelectedRows[0].IsNewRow)
            {
                string message;
                if (!CanDelete(dataGridView.SelectedRows[0], out message))
                {
                    MessageBox.Show(message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                if (UserWantDelete())
                {
                    dataGridView.Rows.Remove(dataGridView.SelectedRows[0]);
                }
            }
        }

        // called back by DataGridView if user wants to delete a row by ctrl-del
        private void dataGridView_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
        {
            // The deletion stays cancelled unless a real row is selected, no CheckDelete column
            // blocks it and the user confirms with OK.
            bool cancel = true;
            if (dataGridView.SelectedRows.Count >= 1 && !dataGridView.SelectedRows[0].IsNewRow)
            {
                string message;
                if (CanDelete(dataGridView.SelectedRows[0], out message))
                {
                    cancel = !UserWantDelete();
                }
                else
                {
                    MessageBox.Show(message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            e.Cancel = cancel;
        }

        // export the data to an xml file
        public static void ExportDataSet(DataSet aDataSet, string defaultFilename)
        {
            SaveFileDialog saveDlg = new SaveFileDialog();
            saveDlg.Filter = "XML Files | *.xml | All Files | *.*";
            saveDlg.DefaultExt = "xml";
            saveDlg.FileName = defaultFilename;
            if (saveDlg.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // Any exception while writing is caught and reported with the chosen file
                    // name.
                    aDataSet.WriteXml(saveDlg.FileName);
                }
                catch
                {
                    MessageBox.Show("Cannot save file " + saveDlg.FileName+ "!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Handling this event stops the grid from showing its own default error dialog.
        /// </summary>
        private void DataGridView_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            if (e.Context == DataGridViewDataErrorContexts.Commit)
            {
                MessageBox.Show("Cannot commit entry! " + e.Exception.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                MessageBox.Show(e.Exception.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void DataGridView_PositionChanged(object sender, EventArgs e)
        {
            if (parentDataGridView != null)
            {
                DataGridViewRow row = parentDataGridView.CurrentRow;
                if (row != null)
                {
                    // The parent grid must have a column named GUID, or the lookup throws; values
                    // that are not a Guid, such as DBNull, are skipped.
                    object obj = row.Cells["GUID"].Value;
                    if (obj != null && obj is Guid)
                    {
                        Guid guid = (Guid)obj;
                        // The parent's GUID column index is used as the child column to match, so
                        // the ParentGuid entry must be registered at that same index in this grid.
                        UpdateSupportActivity(row.Cells["GUID"].ColumnIndex, SupportActivityTypes.ParentGuid, guid);
                    }
                }
            }
        }

        // signal that grid has new empty row, need to load default values
        private void dataGridView_DefaultValuesNeeded(object sender,
            DataGridViewRowEventArgs e)
        {
            // Entries are applied in list order, so when several target the same column the last
            // one wins; a ParentGuid entry whose GUID is still empty leaves its cell alone.
            for (int colIdx = 0; colIdx < dataGridView.ColumnCount; colIdx++)
            {
                foreach (SupportActivity sa in supportActivities)
                {
                    if (sa.Column == colIdx && sa.Activity == SupportActivityTypes.NewUUID)
                    {
                        e.Row.Cells[colIdx].Value = Guid.NewGuid();
                    }
                    if (sa.Column == colIdx && sa.Activity == SupportActivityTypes.NewDefaultText)
                    {
                        e.Row.Cells[colIdx].Value = sa.Text;
                    }
                    if (sa.Column == colIdx && sa.Activity == SupportActivityTypes.ParentGuid && sa.ParentGUID != Guid.Empty)
                    {
                        e.Row.Cells[colIdx].Value = sa.ParentGUID;
                    }
                }
            }
        }

        /// <summary>
        /// rowIndex selects the cell within each row; only string values are compared, using exact,
        /// case-sensitive equality.
        /// </summary>
        private bool IsUnusedIdentifier(DataGridViewRowCollection rows, int rowIndex, DataGridViewRow ignoredRow, string aName)
        {
            bool isUnused = true;
            foreach (DataGridViewRow row in rows)
            {
                // Skipping the edited row stops its own value from counting as a clash.
                if (row != ignoredRow) // if  ignored row is provided it can be skipped in the check
                {
                    string s = row.Cells[rowIndex].Value as string;
                    if (s == aName) { isUnused = false; break; }
                }
            }
            return isUnused;
        }

        public string MakeUniqueIdentifier(SupportActivityTypes activityType, DataGridViewRowCollection rows, int rowIndex, DataGridViewRow ignoredRow, string prefixIdentifier, string defaultIdentifier)
        {
            // get valid name from the value the user has entered, if it is not unique, we try to make unique
            bool isDefaultIdentifier;
            string identifier;
            // UniqueVarName hands the cleaning to Helpers.CreateValidIdentifier; the other branch
            // only trims and falls back to the default when the result is empty.
            if (activityType == SupportActivityTypes.UniqueVarName) // identifier must be valid before checking for uniqueness
            {
                identifier = Helpers.CreateValidIdentifier(prefixIdentifier, defaultIdentifier, out isDefaultIdentifier);
            }
            else
            {
                identifier = prefixIdentifier.Trim();  // don't clean name (just remove trailing blanks)
                if (identifier.Length < 1)
                {
                    identifier = defaultIdentifier;
                }
            }

            // check if this identifier is already used, if we find it unused, we use it
            string proposedIdentifier = identifier;
            int suffix = 1;
            // Suffixes go on the base name, not on the last proposal: if Tank and Tank1 are taken,
            // the loop tries Tank1, then Tank2, and returns Tank2. It needs at most one try more
            // than the number of rows.
            while (!IsUnusedIdentifier(rows, rowIndex, ignoredRow, proposedIdentifier))
            {
                proposedIdentifier = identifier + suffix.ToString();
                suffix++;
            }
            return proposedIdentifier;
        }

        // called after the user has ended the edit of a cell, but before any value is commited (applied to cell) FORMAT: CellEndEdit(object sender,DataGridViewCellEventArgs e)
        private void dataGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Every uniqueness and date rule is applied to the edited row, whatever column was
            // actually edited.
            foreach (SupportActivity sa in supportActivities)
            {
                // if column with index e.ColumnIndex shall have unique identifier
                if (sa.Activity == SupportActivityTypes.UniqueVarName || sa.Activity == SupportActivityTypes.UniqueName)
                {
                    int rowIdx = e.RowIndex;

                    DataGridViewRow row = dataGridView.Rows[rowIdx];
                    object value = row.Cells[sa.Column].Value;
                    string prefixIdentifier = sa.Text;

                    // An empty cell uses the entry's Text both as the starting name and as the
                    // fallback.
                    if (value != null && value != null && !(value is DBNull))
                    {
                        prefixIdentifier = (value as string).Trim();
                    }

                    string uniqueIdentifier = this.MakeUniqueIdentifier(sa.Activity, dataGridView.Rows, sa.Column, row, prefixIdentifier, sa.Text);

                    row.Cells[sa.Column].Value = uniqueIdentifier;
                }
                if (sa.Activity == SupportActivityTypes.DateTime)
                {
                    int rowIdx = e.RowIndex;

                    DataGridViewRow row = dataGridView.Rows[rowIdx];
                    object value = row.Cells[sa.Column].Value;

                    // A null or DBNull cell is set to today's date with the time at midnight; an
                    // existing value is left unchanged.
                    if (value == null || value is DBNull)
                    {
                        row.Cells[sa.Column].Value = DateTime.Now.Date;
                    }
                }
            }
        }


        // find index of a given column
        public int IndexOfColumn(DataGridViewColumn column)
        {
            int result = -1;
            for (int i = 0; i < dataGridView.Columns.Count; i++)
            {
                // Columns are compared by reference; -1 means the column does not belong to this
                // grid.
                if (dataGridView.Columns[i] == column)
                {
                    result = i;
                    break;
                }
            }
            return result;
        }
    }
}
