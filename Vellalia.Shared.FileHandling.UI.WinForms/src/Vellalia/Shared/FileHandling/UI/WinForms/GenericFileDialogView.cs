/*
 * A WinForms dialog in which the user picks a storage account from a list on the left, browses
 * that storage's folders in a grid on the right, and enters a file name and type. A
 * FileHandlingViewModel holds all state and runs the commands. The constructor captures the
 * synchronization context and the local-browse delegate, and SetViewModel must be called before
 * the dialog is shown, because it subscribes to the model and builds the columns, tiles and
 * bindings. Control events become view-model commands that take HandleException as their error
 * callback, and ViewModel_PropertyChanged pushes model changes back into the panels, the list, the
 * grid, the cursor and the path label. A first-Shown flag, the sort bookkeeping fields, and
 * detaching SelectionChanged while the model filters keep grid selection and model selection from
 * overwriting each other.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Vellalia.Shared.FileHandling.Exceptions;
using System.ComponentModel;
using System.Drawing;
using Vellalia.Shared.FileHandling.Helper;
using Vellalia.Shared.FileHandling.UI.WinForms.Controls;
using Vellalia.Shared.FileHandling.UI.WinForms.Dialogs;
using Vellalia.Shared.FileHandling.UI.WinForms.Helper;
using Vellalia.Shared.FileHandling.UI.WinForms.Properties;
using log4net;
using ContextMenuStrip = System.Windows.Forms.ContextMenuStrip;
using HorizontalAlignment = System.Windows.Forms.HorizontalAlignment;
using TextBox = System.Windows.Forms.TextBox;
using IStorageController = Vellalia.Shared.FileHandling.Storages.IStorageController;
using IStorageProvider = Vellalia.Shared.FileHandling.Storages.IStorageProvider;
using MessageBox = System.Windows.Forms.MessageBox;
using System.IO;
using IFolderModel = Vellalia.Shared.FileHandling.Storages.IFolderModel;
using IDirectoryItemModel = Vellalia.Shared.FileHandling.Storages.IDirectoryItemModel;


namespace Vellalia.Shared.FileHandling.UI.WinForms
{
    /// <summary>
    /// Display GenericFileDialog to select generic file from local file systems or cloud storage systems.
    /// </summary>
    public class GenericFileDialogView : Form, IFileDialogView
    {
        /// <summary>
        /// The logger is created lazily, on the first HandleException call that logs.
        /// </summary>
        private readonly Lazy<ILog> m_Log = new Lazy<ILog>(() => LogManager.GetLogger(nameof(GenericFileDialogView)));
        /// <summary>
        /// Created in InitializeListViewStorageAccounts, so it stays null until SetViewModel runs.
        /// The key and mouse handlers read the selected storage through it, and SelectedStorage
        /// changes from the model are applied to the list through it.
        /// </summary>
        private ListViewBinder m_ListViewAccountsBinder;
        /// <summary>
        /// The list item under the mouse pointer, or null over empty space.
        /// GetBackgroundColorRectangle draws a light hover tint for it, and MouseLeave and MouseUp
        /// clear it.
        /// </summary>
        private ListViewItem m_LastItem;

        /// <summary>
        /// The grid selection captured in FilteredDirectoryItemModels_ListSortStarted.
        /// dataGridViewCurrentFolder_Sorted hands it back to the model, because sorting discards
        /// the grid's own selection.
        /// </summary>
        private IDirectoryItemModel m_DataGridViewCurrentFolderSelectionBeforeSorting;
        /// <summary>
        /// True from ListSortStarted until the grid's Sorted event. SelectionChanged passes it to
        /// SetSelectedDirectoryItem, so selection changes caused by the sort are flagged as such.
        /// </summary>
        private bool m_DataGridViewCurrentFolderIsSorting;
        /// <summary>
        /// The storage deselected most recently in the account list. When that same storage is
        /// selected again, its remembered directory item (next field) is restored.
        /// </summary>
        private IStorageController m_LastUnselectedStorage;
        private IDirectoryItemModel m_LastUnselectedStoragesSelectedDirectoryItem;
        /// <summary>
        /// CellFormatting finds the size column by this name, so it must match the Name given in
        /// InitializeDataGridViewCurrentFolder.
        /// </summary>
        private const string ColumnNameCurrentFolderName = "columnFolderItemName";
        private const string ColumnNameCurrentFolderLastModified = "columnFolderLastModified";
        private const string ColumnNameCurrentFolderSize = "columnFolderSize";
        /// <summary>
        /// Stays false until the form's first Shown event. Until then, grid SelectionChanged events
        /// are not forwarded to the model.
        /// </summary>
        private bool m_FirstInitialisationCompleted;
        #region Controls

        private IContainer components;
        protected Button buttonAddStorage;
        private SplitContainer splitContainer;
        private Label labelAddStorageSubheader;
        private Label labelAddStorageHeader;
        protected Button buttonBrowse;
        protected Panel panelCurrentFolder;
        private Panel panelCurrentFolderContainer;
        private ComboBox comboBoxFileType;
        private TextBox textBoxFileName;
        protected Panel panelSaveConfigContainer;
        private ContextMenuStrip contextMenuStripAccounts;
        private ToolStripMenuItem deleteToolStripMenuItem;
        private Panel panel1;
        private Panel panel2;
        private Panel panel3;
        private Panel panelCurrentPath;
        private Button buttonToParent;
        /// <summary>
        /// The designer gives this button DialogResult.OK, so clicking it starts a close that
        /// GenericFileDialogView_FormClosing may still cancel.
        /// </summary>
        internal protected Button buttonAction;
        internal protected Label labelFileHandlingHeader;

        #endregion

        #region Constructors
        /// <summary>
        /// Creates the new instance of <see cref="GenericFileDialogView"/>.
        /// </summary>
        /// <param name="browseLocalFile">Delegate-method that will be called to invoke the native dialog to browse the user's local file systems.</param>
        public GenericFileDialogView(GetStringDelegate browseLocalFile)
        {
            // Taken from the constructing thread and exposed through the SynchronizationContext
            // property, so the form has to be constructed on the UI thread.
            SynchronizationContext = SynchronizationContext.Current;
            BrowseLocalFileDelegate = browseLocalFile;
            // The handlers wired in here use ViewModel, which stays null until SetViewModel is
            // called.
            InitializeComponent();
        }
        #endregion

        #region Methods

        /// <summary>
        /// Configures the dialog for the specified <paramref name="viewModel"/> and initializes all UI controls.
        /// </summary>
        /// <param name="viewModel">The <see cref="FileHandlingViewModel"/> that was created by the called for this dialog.</param>
        public void SetViewModel(FileHandlingViewModel viewModel)
        {
            // ViewModel is assigned before the subscription and before InitializeDialog, because
            // InitializeDialog reads it throughout.
            ViewModel = viewModel;
            ViewModel.PropertyChanged += ViewModel_PropertyChanged;
            this.InitializeDialog();
        }

        #endregion

        #region Properties
        /// <summary>
        /// The associated <see cref="FileHandlingViewModel"/> that takes care of everything.
        /// </summary>
        public FileHandlingViewModel ViewModel { get; private set; }
        #endregion

        #region IFileDialogView Implementation
        /// <summary>
        /// Hides Form.ShowDialog and returns true only for DialogResult.OK. The hidden cancel
        /// button, and Close with any value other than Ok, both give false.
        /// </summary>
        public new bool ShowDialog()
        {
            return base.ShowDialog() == DialogResult.OK;
        }

        #endregion

        /// <summary>
        /// The order matters here. Columns and the data source must exist before the bindings and
        /// the first ShowAddStorageAccount. The filtering handlers are attached last, after the
        /// default view has been set.
        /// </summary>
        private void InitializeDialog()
        {
            listViewStorageAccounts.Dock = DockStyle.Fill;
            // While the model has no storage the account list is hidden, and labelHintNoStorages
            // is left to show in the same panel. The HasStorage property change keeps this in step
            // afterwards.
            listViewStorageAccounts.Visible = ViewModel.HasStorage;


            toolTip.SetToolTip(this.buttonToParent, Resources.ButtonToParentToolTip);

            //Initialize current path info
            panelCurrentFolder.BackColor = SystemColors.Control;
            panelCurrentFolder.Dock = DockStyle.Fill;
            this.labelCurrentFolderPath.Text = "";

            panelAddStorageAccount.BackColor = SystemColors.Control;
            panelAddStorageAccount.Dock = DockStyle.Fill;
            // Hides every other panel in splitContainer.Panel2, so only the add-storage page is
            // visible at start.
            BringPanelToFront(panelAddStorageAccount);

            //Initialize row information in DataGridView
            InitializeDataGridViewCurrentFolder(ViewModel.FilteredDirectoryItemModels);
            // ListSortStarted fires before the grid's Sorted event, and together they bracket each
            // sort so the selection can be saved and restored.
            ViewModel.FilteredDirectoryItemModels.ListSortStarted += FilteredDirectoryItemModels_ListSortStarted;

            //Initial size of AccountListItem
            SetSizeOfColumnHeader(listViewStorageAccounts);
            // Fills the owner-drawn account list from ViewModel.Storages through the binder.
            InitializeListViewStorageAccounts();

            //Initialize buttons of storage tiles 
            InitializeStorageTypeTiles(ViewModel);

            //Load initial data into UI elements
            InitializeDataBindings();


            //Set Visibility of read-only elements
            this.DoAdjustDataGridViewToEnabledChanged();

            // Set AddStorage as default view
            ViewModel.ShowAddStorageAccount();
            ViewModel.DirectoryItemsFiltering += ViewModel_DirectoryItemsFiltering;
            ViewModel.DirectoryItemsFiltered += ViewModel_DirectoryItemsFiltered;
        }

        /// <summary>
        /// Initializes the data-bindings with <see cref="ViewModel"/> that are easily doable in designer.
        /// </summary>
        /// <remarks>
        /// Some more elaborated UI elements are initialized programatically at: <see cref="InitializeDialog"/>.
        /// </remarks>
        private void InitializeDataBindings()
        {
            // OnPropertyChanged pushes every keystroke into FileName at once, not only when focus
            // leaves the box.
            this.textBoxFileName.DataBindings.Add("Text", this.ViewModel, "FileName", false, DataSourceUpdateMode.OnPropertyChanged);
            this.buttonToParent.DataBindings.Add("Enabled", ViewModel, "NavigationToParentAllowed", false,
                    DataSourceUpdateMode.OnPropertyChanged);
            this.DataBindings.Add("Text", ViewModel, "Title", false, DataSourceUpdateMode.OnPropertyChanged);

            this.labelFileHandlingHeader.DataBindings.Add("Text", ViewModel, "LocationsHeaderText", false, DataSourceUpdateMode.OnPropertyChanged);
            this.labelAddStorageHeader.DataBindings.Add("Text", ViewModel, "AddStorageHeaderText", false, DataSourceUpdateMode.OnPropertyChanged);
            this.labelAddStorageSubheader.DataBindings.Add("Text", ViewModel, "AddStorageSubHeaderText", false, DataSourceUpdateMode.OnPropertyChanged);
            this.buttonAction.DataBindings.Add("Text", ViewModel, "SelectAndCloseTitle", false, DataSourceUpdateMode.OnPropertyChanged);
            // The action button stays disabled until the model reports a selected storage.
            this.buttonAction.DataBindings.Add("Enabled", ViewModel, "SelectedStorageNotNull", false, DataSourceUpdateMode.OnPropertyChanged);
            // FilterIndex drives the selected entry, while the list itself is replaced whenever
            // Filter changes (see ViewModel_PropertyChanged).
            this.comboBoxFileType.DataBindings.Add("SelectedIndex", ViewModel, "FilterIndex", false, DataSourceUpdateMode.OnPropertyChanged);
            // Disabling this panel disables the grid inside it as well, which raises the grid's
            // EnabledChanged and so re-colours it through DoAdjustDataGridViewToEnabledChanged.
            this.panelCurrentFolder.DataBindings.Add("Enabled", ViewModel, "SelectedStorageIsActive", false, DataSourceUpdateMode.OnPropertyChanged);
        }

        /// <summary>
        /// Builds the three grid columns by hand. The fill weights 70, 20 and 10 split the free
        /// width, so on a 1000-pixel grid name, date and size get about 700, 200 and 100 pixels,
        /// with the minimum widths of 104 and 70 still applying.
        /// </summary>
        private void InitializeDataGridViewCurrentFolder(IBindingList items)
        {
            var columnFolderImageAndItemName = new DataGridViewImageAndTextBoxColumn
            {
                ReadOnly = true,
                Resizable = DataGridViewTriState.False,
                AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill,
                Name = ColumnNameCurrentFolderName,
                HeaderText = Resources.FileListHeaderName,
                SortMode = DataGridViewColumnSortMode.Automatic,
                DataPropertyName = nameof(IDirectoryItemModel.Name),
                FillWeight = 70f
            };
            this.dataGridViewCurrentFolder.Columns.Add(columnFolderImageAndItemName);
            var columnFolderLastModify = new DataGridViewTextBoxColumn()
            {
                ReadOnly = true,
                AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill,
                Name = ColumnNameCurrentFolderLastModified,
                HeaderText = Resources.FileListHeaderLastModified,
                SortMode = DataGridViewColumnSortMode.Automatic,
                DataPropertyName = nameof(IDirectoryItemModel.LastModified),
                MinimumWidth = 104,
                FillWeight = 20f
            };
            this.dataGridViewCurrentFolder.Columns.Add(columnFolderLastModify);
            var columnFolderSize = new DataGridViewTextBoxColumn()
            {
                ReadOnly = true,
                AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill,
                Name = ColumnNameCurrentFolderSize,
                HeaderText = Resources.FileListHeaderSize,
                SortMode = DataGridViewColumnSortMode.Automatic,
                DataPropertyName = $"{nameof(IDirectoryItemModel.Size)}",
                MinimumWidth = 70,
                FillWeight = 10f,
                DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleRight }
            };
            this.dataGridViewCurrentFolder.Columns.Add(columnFolderSize);

            //Configure the BindingView so that it changes immediately but can be sorted properly
            dataGridViewCurrentFolder.AutoGenerateColumns = false;
            // AutoGenerateColumns is switched off before the data source is set, so the grid shows
            // only the three columns above and does not add one for every model property.
            dataGridViewCurrentFolder.DataSource = items;
        }

        #region IFileDialogView Implementation

        /// <summary>
        /// Formats the storage name into the message text. Returns true only if the user answers
        /// Yes; No or closing the box gives false.
        /// </summary>
        public bool RemoveStoragePrompt(string storageName)
        {
            var response = MessageBox.Show(string.Format(Resources.MessageBoxRemoveInactiveStorageText,storageName), Resources.MessageBoxRemoveInactiveStorageTitle,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            return response == DialogResult.Yes;
        }

        public bool CreatePrompt()
        {
            // Result of ViewModel.Filename checked by caller
            var response = MessageBox.Show(Resources.MessageBoxCreateFileText, Resources.MessageBoxFileCreateTitle,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            return response == DialogResult.Yes;
        }

        public bool OverwritePrompt()
        {
            // Result of ViewModel.Filename checked by caller
            var response = MessageBox.Show(Resources.MessageBoxOverwriteFileText, Resources.MessageBoxOverwriteFileTitle,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            return response == DialogResult.Yes;
        }

        /// <summary>
        /// Returns null when the user cancels or picks a blank path; otherwise returns the selected
        /// path.
        /// </summary>
        public string ChoseFolder()
        {
            string folder = null;
            using (var folderBrowser = new FolderBrowserDialog())
            {
                if (folderBrowser.ShowDialog() == DialogResult.OK && !string.IsNullOrWhiteSpace(folderBrowser.SelectedPath))
                {
                    folder = folderBrowser.SelectedPath;
                }
            }

            return folder;
        }

        public SynchronizationContext SynchronizationContext { get; }
        public GetStringDelegate BrowseLocalFileDelegate { get; }

        /// <summary>
        /// Adds one tile per storage provider and passes StorageProviderTile_AddStorage as the
        /// tile's callback. Docking each tile to Top stacks them in the table panel.
        /// </summary>
        private void InitializeStorageTypeTiles(FileHandlingViewModel viewModel)
        {
            foreach (var provider in viewModel.StorageProviders)
            {
                var button = new StorageProviderTile(provider, StorageProviderTile_AddStorage);
                this.tableLayoutPanel1.Controls.Add(button);
                button.Dock = System.Windows.Forms.DockStyle.Top;
            }
        }
        private void InitializeListViewStorageAccounts()
        {
            m_ListViewAccountsBinder = new ListViewBinder(listViewStorageAccounts, ViewModel.Storages);
        }
        /// <summary>
        /// Stretches the single header column to the list's client width. Does nothing while the
        /// list has no columns, and runs again on every list resize.
        /// </summary>
        private void SetSizeOfColumnHeader(System.Windows.Forms.ListView listview)
        {
            if (listview.Columns.Count > 0)
            {
                listview.Columns[0].Width = listview.ClientSize.Width;
            }
        }

        /// <summary>
        /// A selected item gets the highlight colour blended in at alpha 64 when the list is
        /// focused or HideSelection is false; otherwise it gets ControlLight. An unselected item
        /// under the pointer gets a weaker alpha-24 blend, and any other item keeps its own
        /// BackColor. The text colour is always the item's ForeColor.
        /// </summary>
        private void GetBackgroundColorRectangle(ListView listview, ListViewItem item, out Color backgroundColor, out Color textColor)
        {
            if (listview.SelectedItems.Contains(item))
            {
                //Mouse entered while selected
                backgroundColor = (listview.Focused || (!listview.Focused && !listview.HideSelection)) ? DrawingHelper.AddColors(item.BackColor, Color.FromArgb(64, SystemColors.Highlight)) : SystemColors.ControlLight;
                textColor = item.ForeColor;
            }
            else
            {

                backgroundColor = (item == m_LastItem) ? DrawingHelper.AddColors(item.BackColor, Color.FromArgb(24, SystemColors.Highlight)) : item.BackColor;
                textColor = item.ForeColor;
            }
        }
        #endregion

        #region EventHandling


        /// <summary>
        /// Every child of the target's parent is cast to Panel, so the parent may hold only panels
        /// or the loop throws. Siblings are matched by Name, so two panels with the same name would
        /// both stay visible.
        /// </summary>
        private void BringPanelToFront(Panel targetPanel)
        {
            Control control = targetPanel;
            if (control == null)
            {
                return;
            }

            var parent = control.Parent;
            control.BringToFront();
            foreach (Panel panel in parent.Controls)
            {
                panel.Visible = (panel.Name == control.Name);
            }

        }

        private void buttonAddStorage_Click(object sender, EventArgs e)
        {
            ViewModel.ShowAddStorageAccount();
        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            ViewModel.SelectLocalFileCommand.Execute(null);
        }

        private void StorageProviderTile_AddStorage(IStorageProvider provider)
        {
            // HandleException is passed as the error callback, and the returned task is not
            // awaited here.
            ViewModel.AddStoragesCommand.ExecuteAsync(provider,HandleException);
        }

        /// <summary>
        /// Removes the storage currently selected in the model, not the item the context menu was
        /// opened on. With no selected storage, nothing happens.
        /// </summary>
        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var storageToDelete = ViewModel.SelectedStorage;
            if (storageToDelete != null)
            {
                ViewModel.RemoveStorageCommand.ExecuteAsync(storageToDelete,HandleException);
            }
        }

        /// <summary>
        /// In an async void handler, an exception that escaped would go to the message loop, so it
        /// is caught and shown here. This overload takes no error callback, unlike the one the
        /// grid's KeyDown handler uses.
        /// </summary>
        private async void buttonToParent_Click(object sender, EventArgs args)
        {
            try
            {
                await ViewModel.NavigateToParentCommand.ExecuteAsync();
            }
            catch (Exception e)
            {
                HandleException(e);
            }
        }

        /// <summary>
        /// Only an OK close is checked. If CanCloseView returns false, or an exception is shown by
        /// HandleException, the dialog stays open. An exception type HandleException does not
        /// recognise is rethrown and leaves this handler before Cancel is set.
        /// </summary>
        internal void GenericFileDialogView_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.DialogResult == DialogResult.OK)
            {
                try
                {
                    e.Cancel = !ViewModel.CanCloseView();
                }
                catch (Exception exception)
                {
                    HandleException(exception);
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Paints the row background across the whole client width, so the hover and selection tint
        /// fills the row. The icon and the two text lines are drawn only for items whose Tag is an
        /// IStorageController.
        /// </summary>
        private void listViewStorageAccounts_DrawItem(object sender, DrawListViewItemEventArgs e)
        {
            ListView listview = (ListView)sender;

            GetBackgroundColorRectangle(listview, e.Item, out var backgroundColor, out var textColor);

            using (var backgroundColorBrush = new SolidBrush(backgroundColor))
            {
                e.Graphics.FillRectangle(backgroundColorBrush, 0, e.Bounds.Top, this.ClientSize.Width, e.Bounds.Height);
            }

            // Print Icon
            if (e.Item.Tag is IStorageController controller)
            {
                Image icon = controller.StorageModel.StorageIcon;
                e.Graphics.DrawImage(icon, new Point(e.Bounds.X, e.Bounds.Y));
                float spacing = DefaultFont.GetHeight() / 3f;
                PointF primaryLabelLocation = new PointF(e.Bounds.X + icon.Width + spacing, e.Bounds.Y + e.Bounds.Height / 2 - 3.5f * spacing);
                PointF secondaryLabelLocation = new PointF(e.Bounds.X + icon.Width + spacing, e.Bounds.Y + e.Bounds.Height / 2 + 0.5f * spacing);
                // The null checks cover only null sub-items, so each drawn item needs at least two
                // sub-items. The second one is always drawn in GrayText.
                e.Graphics.DrawString(e.Item.SubItems[0]?.Text ?? string.Empty, DefaultFont, new SolidBrush(textColor), primaryLabelLocation);
                e.Graphics.DrawString(e.Item.SubItems[1]?.Text ?? string.Empty, DefaultFont, new SolidBrush(SystemColors.GrayText), secondaryLabelLocation);
            }
        }

        /// <summary>
        /// Plain Enter with a storage selected opens that storage and swallows the key. Any other
        /// Enter goes to HandleKeysEnter: Ctrl+Enter moves focus to the file name, and Enter with
        /// no selected storage clicks the action button.
        /// </summary>
        private void listViewStorageAccounts_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                if (e.Modifiers == 0)
                {
                    var controller = m_ListViewAccountsBinder.GetSelectedStorage();
                    if (controller != null)
                    {
                        ViewModel.SelectStorageCommand.ExecuteAsync(controller, HandleException);
                        e.SuppressKeyPress = true;
                        return;
                    }
                }
                HandleKeysEnter(e);
            }
        }

        private void listViewStorageAccounts_Resize(object sender, EventArgs e)
        {
            SetSizeOfColumnHeader((System.Windows.Forms.ListView)sender);
        }

        private void listViewStorageAccounts_MouseMove(object sender, MouseEventArgs e)
        {
            var listView = (ListView)sender;
            var point = e.Location;
            m_LastItem = listView.GetItemAt(point.X, point.Y);
        }

        private void listViewStorageAccounts_MouseLeave(object sender, EventArgs e)
        {
            m_LastItem = null;
        }

        /// <summary>
        /// Clearing the hover item drops the tint after a click. Only the left button selects the
        /// storage, so a right click that opens the context menu does not run the command.
        /// </summary>
        private void listViewStorageAccounts_MouseUp(object sender, MouseEventArgs e)
        {
            m_LastItem = null;

            if (e.Button.HasFlag(MouseButtons.Left))
            {
                var controller = m_ListViewAccountsBinder.GetSelectedStorage();
                if (controller != null)
                {
                    ViewModel.SelectStorageCommand.ExecuteAsync(controller, HandleException);
                }
            }
        }

        /// <summary>
        /// The command runs on the selected row rather than on the clicked cell's row. RowIndex -1
        /// is the header row, so double-clicking a column header does nothing.
        /// </summary>
        private void dataGridViewCurrentFolder_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                var selectedItem = GetDataGridViewSelectedDirectoryItem();
                if (e.RowIndex != -1 && selectedItem != null)
                {
                    ViewModel.ExecuteDirectoryItemCommand.ExecuteAsync(selectedItem, HandleException);
                }
            }
        }

        /// <summary>
        /// MultiSelect is off, so at most one row is selected. Returns null when no row is selected
        /// or when the row's bound object is not an IDirectoryItemModel.
        /// </summary>
        private IDirectoryItemModel GetDataGridViewSelectedDirectoryItem()
        {
            if (dataGridViewCurrentFolder?.SelectedRows != null &&
                dataGridViewCurrentFolder.SelectedRows.Count > 0)
            {
                return dataGridViewCurrentFolder.SelectedRows[0].DataBoundItem as IDirectoryItemModel;
            }

            return null;
        }
        /// <summary>
        /// Right enters only folders. Backspace and Left go to the parent. Up and Down select the
        /// first row when nothing is selected. F5 refreshes the current folder.
        /// </summary>
        private async void dataGridViewCurrentFolder_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Return:
                    if (e.Modifiers == Keys.None)
                    {
                        var item = GetDataGridViewSelectedDirectoryItem();
                        if (item != null)
                        {
                            ViewModel.ExecuteDirectoryItemCommand.ExecuteAsync(item,HandleException);
                            e.SuppressKeyPress = true;
                            break;
                        }
                    }
                    // Reached by Enter with a modifier, or by plain Enter with no row selected.
                    HandleKeysEnter(e);
                    break;
                case Keys.Right:
                    // enter folder
                    if (GetDataGridViewSelectedDirectoryItem() is IFolderModel folderModel)
                    {
                        ViewModel.ExecuteDirectoryItemCommand.ExecuteAsync(folderModel,HandleException);
                        e.SuppressKeyPress = true;
                    }
                    break;
                // SuppressKeyPress is set before the await because the key event is finished by
                // the time the handler resumes.
                case Keys.Back:
                case Keys.Left:
                    // nav up
                    e.SuppressKeyPress = true;
                    await ViewModel.NavigateToParentCommand.ExecuteAsync(HandleException);
                    break;
                case Keys.Up:
                case Keys.Down:
                    // select first item
                    if (GetDataGridViewSelectedDirectoryItem() == null && dataGridViewCurrentFolder.Rows.Count > 0)
                    {
                        dataGridViewCurrentFolder.Rows[0].Selected = true;
                    }
                    break;
                case Keys.F5:
                    if (ViewModel.SelectedStorage != null)
                    {
                        ViewModel.RefreshStorageCurrentFolderCommand.ExecuteAsync(HandleException);
                        e.SuppressKeyPress = true;
                    }
                    break;
            }

        }

        /// <summary>
        /// Shows sizes as whole kilobytes formatted with N0. For example, 5,000,000 bytes gives
        /// 4,882. A file of 500 bytes truncates to 0, and since its size is above zero it uses the
        /// larger-than-zero format; an empty file uses the plain format with 0. Convert.ToInt64
        /// throws if the bound value is not numeric.
        /// </summary>
        private void dataGridViewCurrentFolder_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (((DataGridView)sender).Columns[e.ColumnIndex].Name == ColumnNameCurrentFolderSize && e.Value != null)
            {
                var sizeLong = Convert.ToInt64(e.Value);
                var sizeInKb = (sizeLong / 1024).ToString("N0");
                var zeroKb = (0).ToString("N0");
                e.Value = string.CompareOrdinal(sizeInKb, zeroKb) == 0 && sizeLong > 0 ?
                    string.Format(Resources.FileSizeFormatLargerZero, zeroKb) :
                    string.Format(Resources.FileSizeFormat, sizeInKb);
            }
        }

        private void dataGridViewCurrentFolder_EnabledChanged(object sender, EventArgs e)
        {
            this.DoAdjustDataGridViewToEnabledChanged();
        }

        /// <summary>
        /// A selection is pushed into the model only when it differs from the model's own. This
        /// stops SelectDirectoryItem, which runs on the model's change, from starting another
        /// round. An empty selection is never pushed.
        /// </summary>
        private void dataGridViewCurrentFolder_SelectionChanged(object sender, EventArgs e)
        {
            if (!m_FirstInitialisationCompleted)
            {
                // ignore selection change events until dialog is shown to make the models aware of the hierarchy
                // of elements that were precreated earlier.
                return;
            }
            var selectedItem = GetDataGridViewSelectedDirectoryItem();
            if (selectedItem != null && !Equals(selectedItem, ViewModel.SelectedDirectoryItem))
            {
                // Select the right element in the current folder
                var isSorting = m_DataGridViewCurrentFolderIsSorting;
                ViewModel.SetSelectedDirectoryItem(selectedItem, isSorting);
            }
        }

        /// <summary>
        /// The sorting flag is cleared before the saved item is handed back, so later user
        /// selections are no longer marked as sort-caused.
        /// </summary>
        private void dataGridViewCurrentFolder_Sorted(object sender, EventArgs e)
        {
            m_DataGridViewCurrentFolderIsSorting = false;
            var dataGridView = (DataGridView)sender;
            // On sorting, any view feature with the current selection is gone, restore it
            ViewModel.SetSelectedDirectoryItem(m_DataGridViewCurrentFolderSelectionBeforeSorting, true);
            
            // Ensure that the selected element is visible on screen.
            if (dataGridView.SelectedRows.Count > 0)
            {
                ScrollRowIntoView(dataGridView, dataGridView.SelectedRows[0]);
            }
        }

        /// <summary>
        /// Scrolls only when the row is outside the visible range. For example, with the first
        /// shown row 10 and 5 fully shown rows, rows 10 to 14 are left alone, and row 15 or row 9
        /// becomes the new first shown row.
        /// </summary>
        private void ScrollRowIntoView(DataGridView dataGridView, DataGridViewRow row)
        {
            int rowIndex = row.Index;
            int firstShownIndex = dataGridView.FirstDisplayedScrollingRowIndex;
            int endShownIndex = firstShownIndex + dataGridView.DisplayedRowCount(false);
            if (firstShownIndex > rowIndex || endShownIndex <= rowIndex)
            {
                dataGridView.FirstDisplayedScrollingRowIndex = rowIndex;
            }
        }

        /// <summary>
        /// Null clears the grid selection. Any other value must be an IDirectoryItemModel or the
        /// cast throws. Rows are searched in order by Equals, and setting CurrentCell also moves
        /// the grid's focus to the match. If no row matches, the current selection stays.
        /// </summary>
        private void SelectDirectoryItem(object item)
        {
            if (item == null)
            {
                dataGridViewCurrentFolder.ClearSelection();
                return;
            }
            var targetDirectoryItem = (IDirectoryItemModel)item;
            if (!Equals(GetDataGridViewSelectedDirectoryItem(), targetDirectoryItem))
            {
                // find matching item in DataGridView
                bool found = false;
                for (int i = 0; !found && (i < this.dataGridViewCurrentFolder.Rows.Count); i++)
                {
                    var row = this.dataGridViewCurrentFolder.Rows[i];
                    if (row.DataBoundItem is IDirectoryItemModel dataRow && dataRow.Equals(targetDirectoryItem))
                    {
                        this.dataGridViewCurrentFolder.CurrentCell = row.Cells[0];
                        row.Selected = true;
                        found = true;
                    }
                }
            }
        }


        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Assumes the event comes from a FileHandlingViewModel, since the cast throws for any
            // other sender.
            var viewModel = (FileHandlingViewModel)sender;
            // Mono's Binding doesn't follow INotifyPropertyChanged of a plain object: read the changed property's bindings back.
            if (Type.GetType("Mono.Runtime") != null)
            {
                foreach (var binding in BindingContext[viewModel].Bindings.Cast<Binding>().Where(b => b.BindingMemberInfo.BindingField == e.PropertyName))
                {
                    binding.ReadValue();
                }
            }

            switch (e.PropertyName)
            {
                case nameof(FileHandlingViewModel.State):
                    // Indicate whether application in states Busy/Error etc.
                    SetCursor(viewModel.State);
                    break;
                case nameof(FileHandlingViewModel.Filter):
                    // When set filter is updated then new description and ui combobox need to be updated as well
                    comboBoxFileType.DataSource = ViewModel.FileExtensionDescriptions;
                    break;
                case nameof(FileHandlingViewModel.FolderPath):
                    // Update path of current folder
                    UpdateFolderPath(viewModel);
                    break;
                case nameof(FileHandlingViewModel.CurrentContent):
                    // Only the two listed modes switch panels; any other value leaves the current
                    // panel in front.
                    switch (viewModel.CurrentContent)
                    {
                        case FileDialogMode.AddStorageAccount:
                            BringPanelToFront(panelAddStorageAccount);
                            break;
                        case FileDialogMode.ShowFileList:
                            BringPanelToFront(panelCurrentFolder);
                            break;
                    }
                    break;
                case nameof(FileHandlingViewModel.HasStorage):
                    listViewStorageAccounts.Visible = viewModel.HasStorage;
                    break;
                case nameof(FileHandlingViewModel.SelectedStorage):
                    m_ListViewAccountsBinder.SelectStorageInListView(viewModel.SelectedStorage);
                    break;
                case nameof(FileHandlingViewModel.SelectedDirectoryItem):
                    SelectDirectoryItem(viewModel.SelectedDirectoryItem);
                    break;
            }
        }

        private void SetCursor(State state)
        {
            switch (state)
            {
                case State.Available: 
                    Cursor = Cursors.Default;
                    break;
                case State.Busy: 
                    Cursor = Cursors.WaitCursor;
                    break;
                // Working in background shows the AppStarting cursor rather than the wait cursor;
                // unknown states fall back to the default cursor.
                case State.WorkingInBackground:
                    Cursor = Cursors.AppStarting;
                    break;
                default: 
                    Cursor = Cursors.Default;
                    break;
            }
        }

        /// <summary>
        /// The label shows the text GetBestFittingFolderPathText returns for the parent panel's
        /// width, and Tag keeps the full path. The tooltip shows the full path only when the shown
        /// text differs from it, and is empty otherwise. Runs on every FolderPath change and every
        /// path-panel resize.
        /// </summary>
        private void UpdateFolderPath(FileHandlingViewModel viewModel)
        {
            if (viewModel == null)
            {
                return;
            }
            // (Re)set path icon and label
            string folderPath = viewModel.FolderPath;
            labelCurrentFolderPath.Tag = folderPath; // store for latter access e.g. context menu with full path copy to clipboard function
            int width = labelCurrentFolderPath.Parent.ClientSize.Width;
            string newPath = viewModel.GetBestFittingFolderPathText(width, labelCurrentFolderPath.Font);
            labelCurrentFolderPath.Text = newPath;
            toolTip.SetToolTip(labelCurrentFolderPath, string.CompareOrdinal(folderPath,newPath) == 0 ? string.Empty : folderPath);
        }

        private void panelFolderPath_Resize(object sender, EventArgs e)
        {
            UpdateFolderPath(ViewModel);
        }

        /// <summary>
        /// Setting DialogResult closes a modal form. Ok still goes through the CanCloseView check
        /// in FormClosing, and every other value maps to Cancel.
        /// </summary>
        public void Close(CloseDialogResult dialogResult)
        {
            DialogResult = dialogResult == CloseDialogResult.Ok ? DialogResult.OK : DialogResult.Cancel;
        }

        /// <summary>
        /// Returns false when HandleException rethrows an exception it does not recognise, and true
        /// when the exception was shown.
        /// </summary>
        bool IFileDialogView.HandleException(Exception exception)
        {
            try
            {
                HandleException(exception);
            }
            catch
            {
                return false;
            }

            return true;
        }

        private async void goToStorageRootToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var storage = ViewModel.SelectedStorage;
            if (storage != null)
            {
                await ViewModel.NavigateToRootCommand.ExecuteAsync(HandleException);
            }
        }

        /// <summary>
        /// An AggregateException is first reduced to its innermost base exception. The checks then
        /// run in order and only the first match shows a message box, mostly using the inner
        /// exception's message when one exists. A matched exception is logged at info level;
        /// anything unmatched is logged as an error and rethrown to the caller.
        /// </summary>
        private void HandleException(Exception e)
        {
            bool handled = false;

            // Deal with aggregate exceptions be returning the most inner exception
            if (e is AggregateException aggregate)
            {
                e = aggregate.GetBaseException();
            }

            if (!handled && e is NoOpenPortsExceptions)
            {
                // Environment.NewLine is passed as the second format argument for the message
                // text.
                MessageBox.Show(string.Format(Resources.MessageBoxNoPortsOpenText, e.InnerException?.Message ?? e.Message,
                            Environment.NewLine),
                        Resources.MessageBoxAuthenticationFailedTitle, 
                        MessageBoxButtons.OK, 
                        MessageBoxIcon.Error);
                handled = true;
            }
            if (!handled && e is AuthenticationFailedException)
            {
                MessageBox.Show(string.Format(Resources.MessageBoxAuthenticationFailedText, e.InnerException?.Message ?? e.Message),
                                Resources.MessageBoxAuthenticationFailedTitle, 
                                MessageBoxButtons.OK, 
                                MessageBoxIcon.Error);
                handled = true;
            }
            if (!handled && e is ServiceTimeoutException)
            {
                MessageBox.Show(string.Format(Resources.MessageBoxTimeoutErrorText, e.InnerException?.Message ?? e.Message),
                        Resources.MessageBoxTimeoutErrorTitle, 
                        MessageBoxButtons.OK, 
                        MessageBoxIcon.Error);
                handled = true;
            }
            if (!handled && e is TimeoutException)
            {
                MessageBox.Show(string.Format(Resources.MessageBoxTimeoutErrorText, e.InnerException?.Message ?? e.Message),
                        Resources.MessageBoxTimeoutErrorTitle, 
                        MessageBoxButtons.OK, 
                        MessageBoxIcon.Error);
                handled = true;
            }
            // This branch always uses the exception's own message, not the inner one.
            if (!handled && e is System.Net.Http.HttpRequestException)
            {
                MessageBox.Show(string.Format(Resources.MessageBoxNetworkErrorText, e.Message),
                        Resources.MessageBoxNetworkErrorTitle, 
                        MessageBoxButtons.OK, 
                        MessageBoxIcon.Error);
                handled = true;
            }
            if (!handled && e is GenericStorageException storageException)
            {
                MessageBox.Show(string.Format(Resources.MessageBoxGenericStorageExceptionText, e.InnerException?.Message ?? e.Message),
                                EnumTranslationHelper.GetText(storageException.StorageType), 
                                MessageBoxButtons.OK, 
                                MessageBoxIcon.Error);
                handled = true;
            }

            if (!handled && e is IOException)
            {
                MessageBox.Show(string.Format(Resources.MessageBoxIOErrorText, e.InnerException?.Message ?? e.Message),
                    Resources.MessageBoxIOErrorTitle, 
                    MessageBoxButtons.OK, 
                    MessageBoxIcon.Error);
                handled = true;
            }

            if (!handled)
            {
                m_Log.Value.Error($"Failed to handle {e.GetType()}",e);
                throw e;
            }
            m_Log.Value.Info($"Handled Exception of type {e.GetType()}: {e.InnerException?.Message ?? e.Message.Trim()}");
        }

        /// <summary>
        /// A disabled grid turns grey and read-only, and an enabled one gets the normal window
        /// colours back. Runs once during setup and again on every EnabledChanged.
        /// </summary>
        private void DoAdjustDataGridViewToEnabledChanged()
        {
            var enabled = dataGridViewCurrentFolder.Enabled;
            dataGridViewCurrentFolder.DefaultCellStyle.BackColor = enabled ? SystemColors.Window : SystemColors.Control;
            dataGridViewCurrentFolder.DefaultCellStyle.ForeColor = enabled ? SystemColors.ControlText : SystemColors.GrayText;
            dataGridViewCurrentFolder.DefaultCellStyle.SelectionBackColor = enabled ? SystemColors.Highlight : SystemColors.ControlLight;
            dataGridViewCurrentFolder.DefaultCellStyle.SelectionForeColor = enabled ? SystemColors.HighlightText : SystemColors.GrayText;
            dataGridViewCurrentFolder.ColumnHeadersDefaultCellStyle.ForeColor = enabled ? SystemColors.ControlText : SystemColors.GrayText;
            dataGridViewCurrentFolder.ReadOnly = !enabled;
        }

        /// <summary>
        /// Runs when focus leaves the box. The event is never cancelled, so focus always moves on.
        /// </summary>
        private void textBoxFileName_Validating(object sender, CancelEventArgs e)
        {
            // Extract extension from textBox - if present - check conflicts with description, add missing description
            ViewModel.UpdateFileNameValidate(false); // return value not used. text box is always updated
        }

        private void textBoxFileName_Enter(object sender, EventArgs e)
        {
            // "Refresh" textbox to remove unnecessary file extension
            ViewModel.UpdateFileNameRestore();
        }

        /// <summary>
        /// Typing a name that differs from the model's FileName clears the grid selection.
        /// </summary>
        private void textBoxFileName_TextChanged(object sender, EventArgs e)
        {
            if (textBoxFileName.Text != ViewModel.FileName)
            {
                // Data grid view and textbox update must be detatched otherwise fountain of updates and errors
                dataGridViewCurrentFolder.ClearSelection();
            }
        }

        /// <summary>
        /// CancelInitialization runs first, and then the four model subscriptions are removed so
        /// the closed form no longer receives model events.
        /// </summary>
        private void GenericFileDialogView_FormClosed(object sender, FormClosedEventArgs e)
        {
            ViewModel.CancelInitialization();
            ((INotifyPropertyChanged)ViewModel).PropertyChanged -= ViewModel_PropertyChanged;
            ViewModel.FilteredDirectoryItemModels.ListSortStarted -= FilteredDirectoryItemModels_ListSortStarted;
            ViewModel.DirectoryItemsFiltering -= ViewModel_DirectoryItemsFiltering;
            ViewModel.DirectoryItemsFiltered -= ViewModel_DirectoryItemsFiltered;
        }

        private void GenericFileDialogView_KeyDown(object sender, KeyEventArgs e)
        {
            HandleKeysEnter(e);
        }

        /// <summary>
        /// Handles only Enter without Alt or Shift. Ctrl+Enter moves focus to the file name box;
        /// plain Enter clicks the action button, whose DialogResult is OK. Returns true and
        /// swallows the key when it acts; the callers ignore the result.
        /// </summary>
        private bool HandleKeysEnter(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return && !e.Alt && !e.Shift)
            {
                if (e.Control)
                {
                    textBoxFileName.Focus();
                }
                else
                {
                    buttonAction.PerformClick();
                }
                e.SuppressKeyPress = true;
                return true;
            }

            return false;
        }

        /// <summary>
        /// While the drop-down is open, Enter is left to the combo box so it can commit the
        /// highlighted entry.
        /// </summary>
        private void comboBoxFileType_KeyDown(object sender, KeyEventArgs e)
        {
            if (!comboBoxFileType.DroppedDown)
            {
                HandleKeysEnter(e);
            }
        }

        private void textBoxFileName_KeyDown(object sender, KeyEventArgs e)
        {
            HandleKeysEnter(e);
        }

        /// <summary>
        /// Going from one storage straight to another passes through both branches: deselecting the
        /// old item nulls SelectedStorage, and selecting the new one sets it. Deselect events for
        /// items other than the current storage, and select events while a storage is already set,
        /// are ignored.
        /// </summary>
        private void listViewStorageAccounts_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            var controller = ListViewBinder.GetDataItem(e.Item);
            if (ViewModel.SelectedStorage == null)
            {
                // click on storage will emit storage selection followed immediately by file selection
                // this first selection should be ignored and the last selection should take priority.
                if (e.IsSelected)
                {
                    ViewModel.SelectedStorage = controller;
                    if (Equals(controller, m_LastUnselectedStorage))
                    {
                        ViewModel.SetSelectedDirectoryItem(m_LastUnselectedStoragesSelectedDirectoryItem, true);
                    }
                }
            }
            else
            {
                if (ViewModel.SelectedStorage.Equals(controller) && !e.IsSelected)
                {
                    // only unset or change if sender is also selected
                    m_LastUnselectedStorage = ViewModel.SelectedStorage;
                    m_LastUnselectedStoragesSelectedDirectoryItem = ViewModel.SelectedDirectoryItem;
                    ViewModel.SelectedStorage = null;
                }
            }
        }

        /// <summary>
        /// Go-to-root is enabled only for an active storage. The delete item is always enabled.
        /// </summary>
        private void contextMenuStripAccounts_Opening(object sender, CancelEventArgs e)
        {
            goToStorageRootToolStripMenuItem.Enabled = ViewModel.SelectedStorageIsActive;
        }


        private void listViewStorageAccounts_Enter(object sender, EventArgs e)
        {
            // Set drawn focus to item whose navigation was cancelled.
            listViewStorageAccounts.FocusedItem = listViewStorageAccounts.SelectedItems.Count > 0 ? listViewStorageAccounts.SelectedItems[0] : listViewStorageAccounts.TopItem;
        }

        /// <summary>
        /// Double-clicking the list opens the root of the storage the model has selected.
        /// </summary>
        private async void ListViewStorageAccounts_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // enter root of storage
            if (ViewModel.SelectedStorage != null)
            {
                await ViewModel.NavigateToRootCommand.ExecuteAsync(HandleException);
            }
        }

        /// <summary>
        /// Called by the bound list before the grid raises Sorted, so the saved item is the one
        /// selected before the rows were reordered.
        /// </summary>
        private void FilteredDirectoryItemModels_ListSortStarted(object sender, EventArgs e)
        {
            // remember selected item
            m_DataGridViewCurrentFolderSelectionBeforeSorting = GetDataGridViewSelectedDirectoryItem();
            m_DataGridViewCurrentFolderIsSorting = true;
        }

        /// <summary>
        /// Between this event and DirectoryItemsFiltered, layout is suspended and the grid's
        /// SelectionChanged handler is detached, so rows rebuilt during filtering do not push
        /// selections into the model.
        /// </summary>
        private void ViewModel_DirectoryItemsFiltering(object sender, EventArgs e)
        {
            dataGridViewCurrentFolder.SuspendLayout();
            dataGridViewCurrentFolder.SelectionChanged -= dataGridViewCurrentFolder_SelectionChanged;
        }

        /// <summary>
        /// The selection is cleared while the handler is still detached, so the model's selected
        /// item survives. Only after that is SelectionChanged attached again.
        /// </summary>
        private void ViewModel_DirectoryItemsFiltered(object sender, EventArgs e)
        {
            // Remove selection when model is filtered or sorted - the stored selection is restored once sorting is finished.
            this.dataGridViewCurrentFolder.ClearSelection();
            dataGridViewCurrentFolder.ResumeLayout();
            dataGridViewCurrentFolder.SelectionChanged += dataGridViewCurrentFolder_SelectionChanged;
        }

        /// <summary>
        /// Only the first Shown does anything here (Mono raises no Activated without a window
        /// manager). Until then SelectionChanged is ignored, so the grid's default selection when
        /// it is first shown cannot replace the item the view model already holds. If the view model holds none, the
        /// grid's default selection is cleared to match.
        /// </summary>
        private void GenericFileDialogView_Shown(object sender, EventArgs e)
        {
            if (!m_FirstInitialisationCompleted)
            {
                // On startup with empty grid view the selection-changed event when switching from startup to ListDialog.
                // To prevent the empty grid to delete the @ViewModel.SelectedDirectoryItem store the state when this 
                // becomes null and reset on the first iniitialisation to null.
                if (ViewModel.SelectedDirectoryItem == null)
                {
                    dataGridViewCurrentFolder.ClearSelection();
                }
                m_FirstInitialisationCompleted = true;
            }
        }



        #endregion

        #region UI Controller-Generated Code
        /// <summary>
        /// The components container owns the context menu, the image list and the tooltip, so
        /// disposing it releases them along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: resource values come from the form's resx, and the control events are
        /// wired here. The hidden cancel button is the form's CancelButton, so Escape closes the
        /// dialog with Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GenericFileDialogView));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.panelLocationClient = new System.Windows.Forms.Panel();
            this.listViewStorageAccounts = new Vellalia.Shared.FileHandling.UI.WinForms.Controls.ListViewItemsUnselectable();
            this.columnHeaderInfo = new System.Windows.Forms.ColumnHeader();
            this.contextMenuStripAccounts = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.goToStorageRootToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.imageListDummy = new System.Windows.Forms.ImageList(this.components);
            this.labelHintNoStorages = new System.Windows.Forms.Label();
            this.panelLocationsBottom = new System.Windows.Forms.Panel();
            this.buttonBrowse = new System.Windows.Forms.Button();
            this.buttonAddStorage = new System.Windows.Forms.Button();
            this.labelFileHandlingHeader = new System.Windows.Forms.Label();
            this.panelCurrentFolder = new System.Windows.Forms.Panel();
            this.panelCurrentFolderContainer = new System.Windows.Forms.Panel();
            this.dataGridViewCurrentFolder = new System.Windows.Forms.DataGridView();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panelSaveConfigContainer = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.comboBoxFileType = new System.Windows.Forms.ComboBox();
            this.textBoxFileName = new System.Windows.Forms.TextBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.buttonAction = new System.Windows.Forms.Button();
            this.panelCurrentPath = new System.Windows.Forms.Panel();
            this.panelFolderPath = new System.Windows.Forms.Panel();
            this.labelCurrentFolderPath = new System.Windows.Forms.Label();
            this.pictureBoxFolderLocation = new System.Windows.Forms.PictureBox();
            this.buttonToParent = new System.Windows.Forms.Button();
            this.panelAddStorageAccount = new System.Windows.Forms.Panel();
            this.tableLayoutPanelOuter = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panelAddStorageAccountHeader = new System.Windows.Forms.Panel();
            this.labelAddStorageSubheader = new System.Windows.Forms.Label();
            this.labelAddStorageHeader = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.buttonCancel_HiddenCancelButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.panelLocationClient.SuspendLayout();
            this.contextMenuStripAccounts.SuspendLayout();
            this.panelLocationsBottom.SuspendLayout();
            this.panelCurrentFolder.SuspendLayout();
            this.panelCurrentFolderContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewCurrentFolder)).BeginInit();
            this.panel3.SuspendLayout();
            this.panelSaveConfigContainer.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panelCurrentPath.SuspendLayout();
            this.panelFolderPath.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxFolderLocation)).BeginInit();
            this.panelAddStorageAccount.SuspendLayout();
            this.tableLayoutPanelOuter.SuspendLayout();
            this.panelAddStorageAccountHeader.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer
            // 
            this.splitContainer.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.splitContainer, "splitContainer");
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.panelLocationClient);
            this.splitContainer.Panel1.Controls.Add(this.labelFileHandlingHeader);
            resources.ApplyResources(this.splitContainer.Panel1, "splitContainer.Panel1");
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.panelCurrentFolder);
            this.splitContainer.Panel2.Controls.Add(this.panelAddStorageAccount);
            this.splitContainer.TabStop = false;
            // 
            // panelLocationClient
            // 
            this.panelLocationClient.BackColor = System.Drawing.SystemColors.ControlLight;
            this.panelLocationClient.Controls.Add(this.listViewStorageAccounts);
            this.panelLocationClient.Controls.Add(this.labelHintNoStorages);
            this.panelLocationClient.Controls.Add(this.panelLocationsBottom);
            resources.ApplyResources(this.panelLocationClient, "panelLocationClient");
            this.panelLocationClient.Name = "panelLocationClient";
            // 
            // listViewStorageAccounts
            // 
            this.listViewStorageAccounts.Activation = System.Windows.Forms.ItemActivation.OneClick;
            this.listViewStorageAccounts.BackColor = System.Drawing.SystemColors.Control;
            this.listViewStorageAccounts.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.listViewStorageAccounts.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderInfo});
            this.listViewStorageAccounts.ContextMenuStrip = this.contextMenuStripAccounts;
            this.listViewStorageAccounts.FullRowSelect = true;
            this.listViewStorageAccounts.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listViewStorageAccounts.HideSelection = false;
            resources.ApplyResources(this.listViewStorageAccounts, "listViewStorageAccounts");
            this.listViewStorageAccounts.MultiSelect = false;
            this.listViewStorageAccounts.Name = "listViewStorageAccounts";
            this.listViewStorageAccounts.OwnerDraw = true;
            this.listViewStorageAccounts.ShowItemToolTips = true;
            this.listViewStorageAccounts.SmallImageList = this.imageListDummy;
            this.listViewStorageAccounts.UseCompatibleStateImageBehavior = false;
            this.listViewStorageAccounts.View = System.Windows.Forms.View.Details;
            this.listViewStorageAccounts.DrawItem += new System.Windows.Forms.DrawListViewItemEventHandler(this.listViewStorageAccounts_DrawItem);
            this.listViewStorageAccounts.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.listViewStorageAccounts_ItemSelectionChanged);
            this.listViewStorageAccounts.Enter += new System.EventHandler(this.listViewStorageAccounts_Enter);
            this.listViewStorageAccounts.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listViewStorageAccounts_KeyDown);
            this.listViewStorageAccounts.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.ListViewStorageAccounts_MouseDoubleClick);
            this.listViewStorageAccounts.MouseLeave += new System.EventHandler(this.listViewStorageAccounts_MouseLeave);
            this.listViewStorageAccounts.MouseMove += new System.Windows.Forms.MouseEventHandler(this.listViewStorageAccounts_MouseMove);
            this.listViewStorageAccounts.MouseUp += new System.Windows.Forms.MouseEventHandler(this.listViewStorageAccounts_MouseUp);
            this.listViewStorageAccounts.Resize += new System.EventHandler(this.listViewStorageAccounts_Resize);
            // 
            // contextMenuStripAccounts
            // 
            this.contextMenuStripAccounts.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.goToStorageRootToolStripMenuItem,
            this.deleteToolStripMenuItem});
            this.contextMenuStripAccounts.Name = "contextMenuStrip1";
            resources.ApplyResources(this.contextMenuStripAccounts, "contextMenuStripAccounts");
            this.contextMenuStripAccounts.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStripAccounts_Opening);
            // 
            // goToStorageRootToolStripMenuItem
            // 
            this.goToStorageRootToolStripMenuItem.Name = "goToStorageRootToolStripMenuItem";
            resources.ApplyResources(this.goToStorageRootToolStripMenuItem, "goToStorageRootToolStripMenuItem");
            this.goToStorageRootToolStripMenuItem.Click += new System.EventHandler(this.goToStorageRootToolStripMenuItem_Click);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            resources.ApplyResources(this.deleteToolStripMenuItem, "deleteToolStripMenuItem");
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
            // 
            // imageListDummy
            // 
            this.imageListDummy.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            resources.ApplyResources(this.imageListDummy, "imageListDummy");
            this.imageListDummy.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // labelHintNoStorages
            // 
            resources.ApplyResources(this.labelHintNoStorages, "labelHintNoStorages");
            this.labelHintNoStorages.Name = "labelHintNoStorages";
            // 
            // panelLocationsBottom
            // 
            this.panelLocationsBottom.BackColor = System.Drawing.SystemColors.Control;
            this.panelLocationsBottom.Controls.Add(this.buttonBrowse);
            this.panelLocationsBottom.Controls.Add(this.buttonAddStorage);
            resources.ApplyResources(this.panelLocationsBottom, "panelLocationsBottom");
            this.panelLocationsBottom.Name = "panelLocationsBottom";
            // 
            // buttonBrowse
            // 
            resources.ApplyResources(this.buttonBrowse, "buttonBrowse");
            this.buttonBrowse.FlatAppearance.BorderSize = 0;
            this.buttonBrowse.Image = global::Vellalia.Shared.FileHandling.UI.WinForms.Properties.Resources.Browse;
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.UseVisualStyleBackColor = true;
            this.buttonBrowse.Click += new System.EventHandler(this.buttonBrowse_Click);
            // 
            // buttonAddStorage
            // 
            resources.ApplyResources(this.buttonAddStorage, "buttonAddStorage");
            this.buttonAddStorage.FlatAppearance.BorderSize = 0;
            this.buttonAddStorage.Image = global::Vellalia.Shared.FileHandling.UI.WinForms.Properties.Resources.AddStorage;
            this.buttonAddStorage.Name = "buttonAddStorage";
            this.buttonAddStorage.UseVisualStyleBackColor = true;
            this.buttonAddStorage.Click += new System.EventHandler(this.buttonAddStorage_Click);
            // 
            // labelFileHandlingHeader
            // 
            resources.ApplyResources(this.labelFileHandlingHeader, "labelFileHandlingHeader");
            this.labelFileHandlingHeader.Name = "labelFileHandlingHeader";
            // 
            // panelCurrentFolder
            // 
            this.panelCurrentFolder.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.panelCurrentFolder.Controls.Add(this.panelCurrentFolderContainer);
            this.panelCurrentFolder.Controls.Add(this.panel3);
            resources.ApplyResources(this.panelCurrentFolder, "panelCurrentFolder");
            this.panelCurrentFolder.Name = "panelCurrentFolder";
            // 
            // panelCurrentFolderContainer
            // 
            this.panelCurrentFolderContainer.Controls.Add(this.dataGridViewCurrentFolder);
            resources.ApplyResources(this.panelCurrentFolderContainer, "panelCurrentFolderContainer");
            this.panelCurrentFolderContainer.Name = "panelCurrentFolderContainer";
            // 
            // dataGridViewCurrentFolder
            // 
            this.dataGridViewCurrentFolder.AllowUserToAddRows = false;
            this.dataGridViewCurrentFolder.AllowUserToDeleteRows = false;
            this.dataGridViewCurrentFolder.AllowUserToResizeColumns = false;
            this.dataGridViewCurrentFolder.AllowUserToResizeRows = false;
            this.dataGridViewCurrentFolder.BackgroundColor = System.Drawing.SystemColors.Control;
            this.dataGridViewCurrentFolder.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dataGridViewCurrentFolder.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.dataGridViewCurrentFolder.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewCurrentFolder.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle3;
            resources.ApplyResources(this.dataGridViewCurrentFolder, "dataGridViewCurrentFolder");
            this.dataGridViewCurrentFolder.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dataGridViewCurrentFolder.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dataGridViewCurrentFolder.EnableHeadersVisualStyles = false;
            this.dataGridViewCurrentFolder.GridColor = System.Drawing.SystemColors.ControlLight;
            this.dataGridViewCurrentFolder.MultiSelect = false;
            this.dataGridViewCurrentFolder.Name = "dataGridViewCurrentFolder";
            this.dataGridViewCurrentFolder.ReadOnly = true;
            this.dataGridViewCurrentFolder.RowHeadersVisible = false;
            this.dataGridViewCurrentFolder.RowTemplate.DefaultCellStyle.BackColor = System.Drawing.SystemColors.Control;
            this.dataGridViewCurrentFolder.RowTemplate.Height = 28;
            this.dataGridViewCurrentFolder.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewCurrentFolder.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dataGridViewCurrentFolder_CellFormatting);
            this.dataGridViewCurrentFolder.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridViewCurrentFolder_CellMouseDoubleClick);
            this.dataGridViewCurrentFolder.SelectionChanged += new System.EventHandler(this.dataGridViewCurrentFolder_SelectionChanged);
            this.dataGridViewCurrentFolder.Sorted += new System.EventHandler(this.dataGridViewCurrentFolder_Sorted);
            this.dataGridViewCurrentFolder.EnabledChanged += new System.EventHandler(this.dataGridViewCurrentFolder_EnabledChanged);
            this.dataGridViewCurrentFolder.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dataGridViewCurrentFolder_KeyDown);
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.SystemColors.ControlLight;
            this.panel3.Controls.Add(this.panelSaveConfigContainer);
            this.panel3.Controls.Add(this.panelCurrentPath);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // panelSaveConfigContainer
            // 
            this.panelSaveConfigContainer.BackColor = System.Drawing.SystemColors.Control;
            this.panelSaveConfigContainer.Controls.Add(this.panel1);
            this.panelSaveConfigContainer.Controls.Add(this.panel2);
            resources.ApplyResources(this.panelSaveConfigContainer, "panelSaveConfigContainer");
            this.panelSaveConfigContainer.Name = "panelSaveConfigContainer";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.comboBoxFileType);
            this.panel1.Controls.Add(this.textBoxFileName);
            this.panel1.Name = "panel1";
            // 
            // comboBoxFileType
            // 
            resources.ApplyResources(this.comboBoxFileType, "comboBoxFileType");
            this.comboBoxFileType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxFileType.FormattingEnabled = true;
            this.comboBoxFileType.Name = "comboBoxFileType";
            this.comboBoxFileType.KeyDown += new System.Windows.Forms.KeyEventHandler(this.comboBoxFileType_KeyDown);
            // 
            // textBoxFileName
            // 
            resources.ApplyResources(this.textBoxFileName, "textBoxFileName");
            this.textBoxFileName.Name = "textBoxFileName";
            this.textBoxFileName.TextChanged += new System.EventHandler(this.textBoxFileName_TextChanged);
            this.textBoxFileName.Enter += new System.EventHandler(this.textBoxFileName_Enter);
            this.textBoxFileName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxFileName_KeyDown);
            this.textBoxFileName.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxFileName_Validating);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.buttonAction);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // buttonAction
            // 
            resources.ApplyResources(this.buttonAction, "buttonAction");
            this.buttonAction.BackColor = System.Drawing.SystemColors.ControlLight;
            this.buttonAction.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonAction.FlatAppearance.BorderSize = 0;
            this.buttonAction.Name = "buttonAction";
            this.buttonAction.UseVisualStyleBackColor = true;
            // 
            // panelCurrentPath
            // 
            this.panelCurrentPath.BackColor = System.Drawing.SystemColors.Control;
            this.panelCurrentPath.Controls.Add(this.panelFolderPath);
            this.panelCurrentPath.Controls.Add(this.pictureBoxFolderLocation);
            this.panelCurrentPath.Controls.Add(this.buttonToParent);
            resources.ApplyResources(this.panelCurrentPath, "panelCurrentPath");
            this.panelCurrentPath.Name = "panelCurrentPath";
            // 
            // panelFolderPath
            // 
            this.panelFolderPath.Controls.Add(this.labelCurrentFolderPath);
            resources.ApplyResources(this.panelFolderPath, "panelFolderPath");
            this.panelFolderPath.Name = "panelFolderPath";
            this.panelFolderPath.Resize += new System.EventHandler(this.panelFolderPath_Resize);
            // 
            // labelCurrentFolderPath
            // 
            resources.ApplyResources(this.labelCurrentFolderPath, "labelCurrentFolderPath");
            this.labelCurrentFolderPath.Name = "labelCurrentFolderPath";
            // 
            // pictureBoxFolderLocation
            // 
            resources.ApplyResources(this.pictureBoxFolderLocation, "pictureBoxFolderLocation");
            this.pictureBoxFolderLocation.Image = global::Vellalia.Shared.FileHandling.UI.WinForms.Properties.Resources.FolderLocation;
            this.pictureBoxFolderLocation.Name = "pictureBoxFolderLocation";
            this.pictureBoxFolderLocation.TabStop = false;
            // 
            // buttonToParent
            // 
            resources.ApplyResources(this.buttonToParent, "buttonToParent");
            this.buttonToParent.FlatAppearance.BorderSize = 0;
            this.buttonToParent.Image = global::Vellalia.Shared.FileHandling.UI.WinForms.Properties.Resources.MenuListOperationUp;
            this.buttonToParent.Name = "buttonToParent";
            this.buttonToParent.UseVisualStyleBackColor = true;
            this.buttonToParent.Click += new System.EventHandler(this.buttonToParent_Click);
            // 
            // panelAddStorageAccount
            // 
            this.panelAddStorageAccount.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.panelAddStorageAccount.Controls.Add(this.tableLayoutPanelOuter);
            this.panelAddStorageAccount.Controls.Add(this.panelAddStorageAccountHeader);
            resources.ApplyResources(this.panelAddStorageAccount, "panelAddStorageAccount");
            this.panelAddStorageAccount.Name = "panelAddStorageAccount";
            // 
            // tableLayoutPanelOuter
            // 
            resources.ApplyResources(this.tableLayoutPanelOuter, "tableLayoutPanelOuter");
            this.tableLayoutPanelOuter.Controls.Add(this.tableLayoutPanel1, 1, 0);
            this.tableLayoutPanelOuter.Name = "tableLayoutPanelOuter";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // panelAddStorageAccountHeader
            // 
            this.panelAddStorageAccountHeader.Controls.Add(this.labelAddStorageSubheader);
            this.panelAddStorageAccountHeader.Controls.Add(this.labelAddStorageHeader);
            resources.ApplyResources(this.panelAddStorageAccountHeader, "panelAddStorageAccountHeader");
            this.panelAddStorageAccountHeader.Name = "panelAddStorageAccountHeader";
            // 
            // labelAddStorageSubheader
            // 
            resources.ApplyResources(this.labelAddStorageSubheader, "labelAddStorageSubheader");
            this.labelAddStorageSubheader.Name = "labelAddStorageSubheader";
            // 
            // labelAddStorageHeader
            // 
            resources.ApplyResources(this.labelAddStorageHeader, "labelAddStorageHeader");
            this.labelAddStorageHeader.Name = "labelAddStorageHeader";
            // 
            // buttonCancel_HiddenCancelButton
            // 
            this.buttonCancel_HiddenCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.buttonCancel_HiddenCancelButton, "buttonCancel_HiddenCancelButton");
            this.buttonCancel_HiddenCancelButton.Name = "buttonCancel_HiddenCancelButton";
            this.buttonCancel_HiddenCancelButton.UseVisualStyleBackColor = true;
            // 
            // GenericFileDialogView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel_HiddenCancelButton;
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.buttonCancel_HiddenCancelButton);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GenericFileDialogView";
            this.ShowIcon = false;
            this.Shown += new System.EventHandler(this.GenericFileDialogView_Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.GenericFileDialogView_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.GenericFileDialogView_FormClosed);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.GenericFileDialogView_KeyDown);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel1.PerformLayout();
            this.splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.panelLocationClient.ResumeLayout(false);
            this.contextMenuStripAccounts.ResumeLayout(false);
            this.panelLocationsBottom.ResumeLayout(false);
            this.panelCurrentFolder.ResumeLayout(false);
            this.panelCurrentFolderContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewCurrentFolder)).EndInit();
            this.panel3.ResumeLayout(false);
            this.panelSaveConfigContainer.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panelCurrentPath.ResumeLayout(false);
            this.panelFolderPath.ResumeLayout(false);
            this.panelFolderPath.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxFolderLocation)).EndInit();
            this.panelAddStorageAccount.ResumeLayout(false);
            this.tableLayoutPanelOuter.ResumeLayout(false);
            this.panelAddStorageAccountHeader.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private ColumnHeader columnHeaderInfo;
        /// <summary>
        /// Internal, so other code in the assembly can reach the folder grid directly.
        /// </summary>
        internal DataGridView dataGridViewCurrentFolder;
        private Panel panelAddStorageAccount;
        private Panel panelAddStorageAccountHeader;
        private TableLayoutPanel tableLayoutPanel1;
        private PictureBox pictureBoxFolderLocation;
        private Label labelCurrentFolderPath;
        private Panel panelLocationsBottom;
        private Panel panelLocationClient;
        private Label labelHintNoStorages;

        #endregion

        private ImageList imageListDummy;
        private ToolTip toolTip;
        /// <summary>
        /// Owner-drawn: listViewStorageAccounts_DrawItem paints every row.
        /// </summary>
        private ListViewItemsUnselectable listViewStorageAccounts;
        private Panel panelFolderPath;
        private ToolStripMenuItem goToStorageRootToolStripMenuItem;
        private TableLayoutPanel tableLayoutPanelOuter;
        /// <summary>
        /// Never meant to be seen. It exists only as the form's CancelButton, which gives the
        /// dialog its Escape-to-cancel behaviour.
        /// </summary>
        private Button buttonCancel_HiddenCancelButton;
    }
}
