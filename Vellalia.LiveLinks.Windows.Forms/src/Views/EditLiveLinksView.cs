/*
 * Implements a Windows Forms user control that groups live links by their resource URL and lets
 * the user inspect and maintain them. Configure must run first: it wraps each link in a
 * RenderedLink and validates them all. It then fills the source combo box with the distinct
 * resource URLs that still have linked targets. Choosing a source refills
 * m_LinksForSelectedSource, and the grid shows that list through m_BindingSource. Edit, update,
 * paste and remove actions change the rendered links and then rebuild the view. Event suspenders
 * detach the combo's SelectedIndexChanged handler or switch off auto-validation while a rebuild
 * runs, and cancelling the owning dialog reverts every pending change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Ixvivex.Core.Runtime;
using ILog = Vellalia.Core.Logging.ILog;
using Ixvivex.UI;
using Ixvivex.UI.Dialogs;
using Ixvivex.UI.UA.Help;
using Vellalia.Common.Windows;
using Vellalia.Core.Logging;
using Vellalia.LiveLinks.Advanced;
using Vellalia.LiveLinks.Link;
using Vellalia.LiveLinks.Windows.Forms.Properties;
using Vellalia.Windows.Forms;

namespace Vellalia.LiveLinks.Windows.Forms.Views
{
	public partial class EditLiveLinksView : UserControl, IDialogAware, IHelpReferenceProvider
	{
		/// <summary>
		/// Set only through the ReadOnly property. When true, DialogClosing skips reverting changes
		/// on Cancel.
		/// </summary>
		private bool m_ReadOnly;
		/// <summary>
		/// Assigned once by IDialogAware.Configure; a second call throws.
		/// </summary>
		private IDialog m_OwningDialog;
        private ILog m_Log;
        private ILiveLinkService m_Service;
        private readonly HelpReference m_HelpReference;
        private LiveLinksOperationConfiguration m_Configuration;
        /// <summary>
        /// Holds one RenderedLink per entry of m_Links, in the same order. It stays null until
        /// Configure runs, so every handler that loops over it needs Configure to have been called
        /// first.
        /// </summary>
        private IList<RenderedLink> m_RenderedLinks;
        /// <summary>
        /// A list copy of the links passed to Configure. The Update button sends all of them to the
        /// updater, not just the links of the selected source.
        /// </summary>
        private IList<ILiveLink> m_Links;

        public EditLiveLinksView()
        {
            // Must run first, because every following line touches controls that
            // InitializeComponent creates.
            InitializeComponent();
            m_HelpReference = new HelpReference { Id = "LiveLinkViewer" };
            UsageDataGridView.AutoGenerateColumns = false;
            // Editing starts when the user types or presses F2. UsageDataGridViewKeyDown also
            // intercepts F2 to move editing to the Reference column.
            UsageDataGridView.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
            tblSourceInfo.ColumnStyles[0].SizeType = SizeType.AutoSize;

            toolTip.SetToolTip(btnEdit, Resources.LiveLinkEditToolTip);
            toolTip.SetToolTip(btnOpen, Resources.LiveLinkOpenToolTip);
            toolTip.SetToolTip(btnUpdate, Resources.LiveLinkUpdateToolTip);
            toolTip.SetToolTip(btnPaste, Resources.LiveLinkPasteToolTip);

            // The grid stays bound to this one list object for the life of the control. Views only
            // clear and refill it, so the binding never has to be reattached.
            m_BindingSource.DataSource = m_LinksForSelectedSource;
            UsageDataGridView.CellToolTipTextNeeded += UsageDataGridViewCellToolTipTextNeeded;
            UsageDataGridView.CellValidating += UsageDataGridViewCellValidating;
            UsageDataGridView.CellFormatting += UsageDataGridViewCellFormatting;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                // The ?? fallback lets a control that was never configured dispose without a null
                // dereference.
                foreach (var renderedLink in m_RenderedLinks ?? Enumerable.Empty<RenderedLink>())
                {
                    renderedLink.Dispose();
                }
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void UsageDataGridViewCellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Row index -1 is the column header row, which has no bound item.
            if (e.RowIndex < 0)
            {
                return;
            }

            // Every grid row is bound to a RenderedLink from m_LinksForSelectedSource, so the cast
            // holds for data rows.
            var item = (RenderedLink)UsageDataGridView.Rows[e.RowIndex].DataBoundItem;
            if (e.ColumnIndex == State.Index)
            {
                // The State column is bound to an enum value, and here it is replaced by an image.
                // Setting FormattingApplied stops the grid from converting the enum value itself.
                e.Value = item.State.ToBitmap();
                e.FormattingApplied = true;
            }
            else if (e.ColumnIndex == UpdateMethod.Index)
            {
                e.Value = item.UpdateMethod.ToBitmap();
                e.FormattingApplied = true;
            }
        }

        /// <summary>
        /// Writes the edited text into the RenderedLink while the cell is still validating, before
        /// the grid commits it. Only the Reference, LinkName and Scope columns are copied; edits in
        /// other columns are ignored here.
        /// </summary>
        private void UsageDataGridViewCellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (e.RowIndex < 0)
            {
                return;
            }

            int rowIndex = e.RowIndex;
            var item = (RenderedLink) UsageDataGridView.Rows[rowIndex].DataBoundItem;
            if (e.ColumnIndex == Reference.Index)
            {
                item.ValueUrl = (string)e.FormattedValue;
            }
            else if (e.ColumnIndex == LinkName.Index)
            {
                item.Name = (string)e.FormattedValue;
            }
            else if (e.ColumnIndex == Scope.Index)
            {
                item.Scope = (string)e.FormattedValue;
            }
        }

        private void UsageDataGridViewCellToolTipTextNeeded(object sender, DataGridViewCellToolTipTextNeededEventArgs e)
        {
            if (e.RowIndex < 0)
            {
                return;
            }

            var item = (RenderedLink)UsageDataGridView.Rows[e.RowIndex].DataBoundItem;
            if (e.ColumnIndex == State.Index)
            {
                // Maps each state to its short tooltip text. Any state not listed gets an empty
                // tooltip.
                switch (item.State)
                {
                    case LiveLinkState.Correct:
                        e.ToolTipText = Resources.LiveLinkTooltipConnected;
                        break;
                    case LiveLinkState.Broken:
                        e.ToolTipText = Resources.LiveLinkTooltipBroken;
                        break;
                    case LiveLinkState.None:
                        e.ToolTipText = Resources.LiveLinkTooltip;
                        break;
                    case LiveLinkState.Invalid:
                        e.ToolTipText = Resources.LiveLinkTooltipInvalidValue;
                        break;
                    default:
                        e.ToolTipText = String.Empty;
                        break;
                }
            }
            else if (e.ColumnIndex == UpdateMethod.Index)
            {
                switch (item.UpdateMethod)
                {
                    case LiveLinkUpdateMethod.Automatic:
                        e.ToolTipText = Resources.LiveLinkTooltipAutomatic;
                        break;
                    case LiveLinkUpdateMethod.Manual:
                        e.ToolTipText = Resources.LiveLinkTooltipManual;
                        break;
                    default:
                        e.ToolTipText = String.Empty;
                        break;
                }
            }
            else if (e.ColumnIndex == Scope.Index)
            {
                // Scope tooltips come from the link itself, keyed by the property name.
                e.ToolTipText = item.GetToolTip("Scope");
            }
        }

        #region event stuff

        private ILog Log { get { return m_Log; } }

        public void Configure(ILog log, ILiveLinkService service, IEnumerable<ILiveLink> links, LiveLinksOperationConfiguration configuration)
        {
            m_Configuration = configuration;
            m_Service = service;
            m_Log = log;
            m_Links = links.ToList();

            // The checkbox is read only once here. Later changes reach the links through
            // CheckBoxValidateAfterEditCheckedChanged.
            var validateAfterEdit = checkBoxValidateAfterEdit.Checked;
            // Validation here is done in background without UI their own severity doesn't count in the iUI's AggregateStatusList
            var backgroundCfg = new LiveLinksOperationConfiguration(m_Configuration) { ShowOperationFeedback = false };
            // Each link must implement IManagedLiveLink; otherwise the cast throws
            // InvalidCastException and Configure fails.
            m_RenderedLinks = m_Links.Select(x => new RenderedLink(m_Log, m_Service, (IManagedLiveLink)x, backgroundCfg) { AutoValidate = validateAfterEdit }).ToList();

            // Hides or shows the UpdateMethod column as the configuration says, before the first
            // refresh fills the grid.
            UsageDataGridView.Columns[UpdateMethod.Index].Visible = configuration.ShowLiveLinkUpdateMethodInDialog;
            RefreshView();
        }

        /// <summary>
        /// Validates every rendered link and then rebuilds the combo and the grid. The event block
        /// matters here: RefreshSources sets cbxSource.SelectedIndex, which would otherwise call
        /// CbxSourceSelectedIndexChanged and run RefreshView again.
        /// </summary>
        private void RefreshView()
        {
            using (CreateEventBlock())
            {
                foreach (var renderedLink in m_RenderedLinks)
                {
                    renderedLink.Validate(false, false);
                }
                RefreshSources();   
            }
        }

        private EventSuspender CreateAutoValidationEventSuspender()
        {
            // On release, the suppression state is not simply cleared. It is taken from the
            // "validate after edit" checkbox, so each rendered link's SupressAutoValidation ends
            // up as the opposite of the checkbox state.
            return new EventSuspender(GetType().FullName + ".SuspendAutoValidation", suspend =>
            {
                if (!suspend)
                { // If enable events we should also enable auto validation dependent on checkbox configuration
                    suspend = !checkBoxValidateAfterEdit.Checked;
                }
                SuspendAutoValidation(suspend);
            });
        }

        /// <summary>
        /// Sets the same suppression flag on every rendered link, whatever the checkbox says.
        /// </summary>
        private void SuspendAutoValidation(bool suspend)
        {
            foreach (var renderedLink in m_RenderedLinks)
            {
                renderedLink.SupressAutoValidation = suspend;
            }
        }

        private EventSuspender CreateEventBlock()
        {
            // The suspender hands its bool to SuspendCbxSourceSelectedIndexChanged, which detaches
            // the handler on true and reattaches it on false.
            return new EventSuspender(GetType().FullName + ".CreateEventBlock", SuspendCbxSourceSelectedIndexChanged);
        }

        private void SuspendCbxSourceSelectedIndexChanged(bool suspend)
        {
            if (suspend)
            {
                cbxSource.SelectedIndexChanged -= CbxSourceSelectedIndexChanged;
            }
            else
            {
                cbxSource.SelectedIndexChanged += CbxSourceSelectedIndexChanged;
            }
        }
        
        #endregion

        /// <summary>
        /// Rebuilds the combo from the distinct resource URLs of links that still have targets, and
        /// keeps the earlier selection only when the number of sources is unchanged. Example: with
        /// 3 sources and index 1 selected, a refresh that still yields 3 sources reselects index 1.
        /// If it yields 2, index 0 is selected instead. If it yields none, the grid is emptied and
        /// lblPathValue keeps its old text.
        /// </summary>
        private void RefreshSources()
        {
            // Saved before the combo and grid are refilled, because refilling moves the binding
            // position. It is restored afterwards as the same row number, not the same link.
            int selectedItem = m_BindingSource.Position;
            int previousSelectedIndex = cbxSource.SelectedIndex;
            int lastKnownCount = cbxSource.Items.Count;
            // Clearing the items resets SelectedIndex to -1, so the later assignment always counts
            // as a change of selection.
            cbxSource.Items.Clear();
            cbxSource.Items.AddRange(m_RenderedLinks.Where(x => x.HasLinkedTargets()).Select(x => x.ResourceUrl).Distinct().Cast<object>().ToArray());

            if (cbxSource.Items.Count == 0)
            {
                UpdateLinksForSelectedSource(new RenderedLink[0]);
                lblLiveLinksCount.Text = Resources.LiveLinksCountNoSource;
            }
            else if (previousSelectedIndex != -1 && cbxSource.Items.Count == lastKnownCount)
            {
                cbxSource.SelectedIndex = previousSelectedIndex;
                var filename = cbxSource.Items[cbxSource.SelectedIndex].ToString();
                var liveLinks = GetLinksForResourceUrl(filename);
                UpdateLinksForSelectedSource(liveLinks);
                m_BindingSource.Position = selectedItem;
                lblPathValue.Text = filename;

                // Uses the one-source text when only one URL exists. Otherwise it uses the
                // multi-source text, which also receives the total number of rendered links as a
                // second argument.
                lblLiveLinksCount.Text = cbxSource.Items.Count == 1 ?
                    string.Format(Resources.LiveLinksCountOneSource, liveLinks.Count) :
                    string.Format(Resources.LiveLinksCountMultipleSources, liveLinks.Count, m_RenderedLinks.Count);
            }
            else
            {
                cbxSource.SelectedIndex = 0;
                var filename = cbxSource.Items[cbxSource.SelectedIndex].ToString();
                var liveLinks = GetLinksForResourceUrl(filename);
                UpdateLinksForSelectedSource(liveLinks);
                m_BindingSource.Position = selectedItem;
                lblPathValue.Text = filename;

                lblLiveLinksCount.Text = cbxSource.Items.Count == 1 ?
                    string.Format(Resources.LiveLinksCountOneSource, liveLinks.Count) :
                    string.Format(Resources.LiveLinksCountMultipleSources, liveLinks.Count, m_RenderedLinks.Count);
            }
        }

        private void UpdateLinksForSelectedSource(IEnumerable<RenderedLink> linksForResourceUrl)
        {
            // Turning off notifications while refilling avoids one grid update per item.
            // ResetBindings then sends a single reset once the list is complete.
            m_LinksForSelectedSource.RaiseListChangedEvents = false;
            m_LinksForSelectedSource.Clear();

            foreach (var renderedLink in linksForResourceUrl)
            {
                m_LinksForSelectedSource.Add(renderedLink);
            }

            m_LinksForSelectedSource.RaiseListChangedEvents = true;
            m_LinksForSelectedSource.ResetBindings();
        }

        private IList<RenderedLink> GetLinksForResourceUrl(string resourceUrl)
        {
            // Applies the same HasLinkedTargets filter as the combo, so links removed from their
            // targets drop out of the grid too.
            return m_RenderedLinks.Where(x => x.ResourceUrl == resourceUrl && x.HasLinkedTargets()).ToList();
        }

        /// <summary>
        /// Auto-validation is held off for the whole update and refresh. When the outer suspender
        /// is released, it is restored according to the checkbox.
        /// </summary>
        private void BtnUpdateClick(object sender, EventArgs e)
        {
            using (CreateAutoValidationEventSuspender())
            {
                using (CreateEventBlock())
                {
                    UpdateLiveLinks(m_Links);
                    RefreshView();
                }
            }
        }

        private void UpdateLiveLinks(IEnumerable<ILiveLink> links)
        {
            // Creates a new updater on each call; nothing is kept between updates.
            var liveLinkUpdateProcess = m_Service.CreateUpdater();
            liveLinkUpdateProcess.Update(links, m_Configuration);
        }

        private void BtnEditClick(object sender, EventArgs e)
        {
            // Every link in the list shares the selected source, so the first one stands for all
            // of them. An empty grid means there is nothing to edit.
            var renderedLink = m_LinksForSelectedSource.FirstOrDefault();
            if (renderedLink == null)
            {
                return;
            }

            LiveLinkSource newValue;
            // When EditResource returns false, the links, the combo and the grid are left as they
            // were.
            if (m_Service.EditResource(Messages.ChangeResourceOperation(), m_Configuration, renderedLink.Source, out newValue))
            {
                using (CreateEventBlock())
                {
                    using (CreateAutoValidationEventSuspender())
                    {
                        // Takes a snapshot so that the URL change and the update that follows both
                        // act on the same fixed set of links.
                        var selectedLinks = m_LinksForSelectedSource.ToList();
                        foreach (var selectedLink in selectedLinks)
                        {
                            selectedLink.ResourceUrl = newValue.ResourceUrl;
                        }
                        UpdateLiveLinks(selectedLinks.Select(x => x.Link).ToList());
                        RefreshView();   
                    }
                }
            }
        }
        
        private void BtnOpenClick(object sender, EventArgs e)
        {
            // Acts on the grid's current row; when no row is current, nothing happens.
            var renderedLink = m_BindingSource.Current as RenderedLink;
            if (renderedLink != null)
            {
                renderedLink.Open();
            }
        }

        private void BtnPasteClick(object sender, EventArgs e)
        {
            var renderedLink = m_BindingSource.Current as RenderedLink;
            if (renderedLink != null)
            {
                // The sources are rebuilt only after a successful paste. This happens outside an
                // event block, so the selection change inside RefreshSources also reaches
                // CbxSourceSelectedIndexChanged.
                if (renderedLink.Paste())
                {
                    RefreshSources();
                }
            }
        }

        private void BtnRemoveAllLinksClick(object sender, EventArgs e)
        {
            if (m_LinksForSelectedSource.Count > 0)
            {
                var result = MessageBoxHelper.ShowMessageBox(Resources.RemoveLiveLinksConfirmation,
                        Resources.RemoveLiveLinksCaption, MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question);

                if (result == DialogResult.Yes)
                {
                    // The live bound list is passed in directly. RemoveLiveLinks finishes
                    // iterating it before RefreshSources refills it.
                    RemoveLiveLinks(m_LinksForSelectedSource);
                }
            }
        }
        private void BtnRemoveClick(object sender, EventArgs e)
        {
            // The grid has MultiSelect off, so exactly one selected row is required before
            // anything is removed.
            if ((m_LinksForSelectedSource.Count > 0) && (UsageDataGridView.SelectedRows.Count == 1))
            {
                var result = MessageBoxHelper.ShowMessageBox(Resources.RemoveLiveLinkConfirmation,
                        Resources.RemoveLiveLinksCaption, MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question);

                if (result == DialogResult.Yes)
                {
                    var selectedLink = (RenderedLink)UsageDataGridView.SelectedRows[0].DataBoundItem;
                    RemoveLiveLinks(new[] { selectedLink });
                }
            }
        }

        /// <summary>
        /// Counts only the links that were actually unlinked from their targets, and rebuilds the
        /// sources only when at least one was. The result message is shown in every case. For
        /// example, a count of 1 uses the singular text, while 0 or 3 use the plural text with that
        /// number.
        /// </summary>
        private void RemoveLiveLinks(IEnumerable<RenderedLink> liveLinks)
        {
            var totalUnlinked = 0;
            foreach (var item in liveLinks)
            {
                var unlinked = item.UnlinkFromTargets();
                if (unlinked)
                {
                    totalUnlinked++;
                }
            }

            if (totalUnlinked > 0)
            {
                RefreshSources();
            }

            var msg = String.Format(totalUnlinked == 1 ? Resources.RemoveOneLiveLinkSuccess : Resources.RemoveLiveLinksSuccess, totalUnlinked);
            MessageBoxHelper.ShowMessageBox(msg, Resources.RemoveLiveLinksCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// "Workaround" to remove the keyboard shortcut from context menu on edit cell
        /// </summary>
        private void UsageDataGridViewCellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // While a cell is being edited, Ctrl+V should paste into the cell editor, so the menu
            // item's shortcut is cleared. UsageDataGridViewCellEndEdit puts it back.
            pasteLiveLinkToolStripMenuItem.ShortcutKeys = Keys.None;
        }

        private void UsageDataGridViewCellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            pasteLiveLinkToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.V;
        }

        private void LblPathValuePaint(object sender, PaintEventArgs e)
        {
            // Erases the text the label has just drawn itself, so that only the path-ellipsis
            // version below remains visible.
            e.Graphics.Clear(lblPathValue.BackColor);

            // PathEllipsis shortens the path by putting an ellipsis in its middle when it does not
            // fit the label.
            TextRenderer.DrawText(e.Graphics, lblPathValue.Text, lblPathValue.Font,
                new System.Drawing.Rectangle(0, 0, lblPathValue.Width, lblPathValue.Height), lblPathValue.ForeColor,
                lblPathValue.BackColor, TextFormatFlags.PathEllipsis);

             // Set version without ellipsis as tooltip
             int charsFitted;
             int linesFilled;
             e.Graphics.MeasureString(lblPathValue.Text, lblPathValue.Font, new System.Drawing.SizeF(lblPathValue.Width, lblPathValue.Height), System.Drawing.StringFormat.GenericDefault, out charsFitted, out linesFilled);
             // If the full text would need more than one line at the label's width, it does not
             // fit, so the full path becomes the tooltip. Otherwise the tooltip is cleared.
             toolTip.SetToolTip(lblPathValue, (linesFilled > 1) ? lblPathValue.Text : String.Empty);
        }
        
        private void CbxSourceSelectedIndexChanged(object sender, EventArgs e)
        {
            // By the time this runs, SelectedIndex already holds the user's choice. If the user
            // picks index 2 of 3, RefreshSources sees an unchanged count and keeps index 2.
            RefreshView();
        }

        private void UsageDataGridViewKeyDown(object sender, KeyEventArgs e)
        {
            // F2 always starts editing in the Reference column, whichever cell is current.
            if ((e.KeyCode == Keys.F2) && !UsageDataGridView.IsCurrentCellInEditMode)
            {
                var row = UsageDataGridView.CurrentRow;
                if (row != null)
                {
                    var currentCell = row.Cells[Reference.Index];
                    UsageDataGridView.CurrentCell = currentCell;
                    UsageDataGridView.BeginEdit(true);
                    e.Handled = true;
                }
            }
            else if ((e.KeyCode == Keys.Escape) && UsageDataGridView.IsCurrentCellInEditMode)
            {
                // Escape cancels an edit in progress and discards the typed value.
                UsageDataGridView.CancelEdit();
                e.Handled = true;
            }
        }

        #region Implementation of IDialogAware

        public object Control
        {
            get { return this; }
        }

        /// <summary>
        /// A second call throws. The owning dialog must also implement IConfigurableDialog, or the
        /// cast below throws.
        /// </summary>
        void IDialogAware.Configure(IDialog owningDialog)
        {
            if (m_OwningDialog != null)
            {
                throw new InvalidOperationException("Invalid attempt to configure dialog twice.");
            }

            m_OwningDialog = owningDialog;
            ((IConfigurableDialog)m_OwningDialog).Closing += DialogClosing;
        }

        public IDialog OwningDialog
        {
            get { return m_OwningDialog; }
        }

        private void DialogClosing(object sender, DialogClosingEventArgs e)
        {
            // Pending changes are reverted when the dialog closes with Cancel, and only when the
            // view is not read-only.
            if ((!ReadOnly) && (e.DecisionRequestResult == DecisionRequestResult.Cancel))
            {
                // Auto-validation and the combo handler are switched off before reverting, so that
                // RevertChanges does not set off validation or a view rebuild. The combo handler
                // is never reattached here.
                SuspendAutoValidation(true);
                SuspendCbxSourceSelectedIndexChanged(true);
                m_LinksForSelectedSource.Clear();
                foreach (var renderedLink in m_RenderedLinks)
                {
                    renderedLink.RevertChanges();
                }
            }
        }
        #endregion
        #region Implementation of IHelpReferenceProvider

        public IEnumerable<HelpReference> GetHelpReferences(object uiObject)
        {
            // Returns the same single reference whatever uiObject is passed.
            return new[] { m_HelpReference };
        }

        #endregion

        private void CheckBoxValidateAfterEditCheckedChanged(object sender, EventArgs e)
        {
            foreach (var renderedLink in m_RenderedLinks)
            {
                // Pushes the new checkbox state to every rendered link straight away.
                renderedLink.AutoValidate = checkBoxValidateAfterEdit.Checked;
            }
        }

        public bool ReadOnly
        {
            get { return m_ReadOnly; }
            set
            {
                // The controls are touched only when the value actually changes. Only edit, paste,
                // update, the grid and the paste menu item are switched.
                if (value != m_ReadOnly)
                {
                    m_ReadOnly = value;
                    btnEdit.Enabled = !m_ReadOnly;
                    btnPaste.Enabled = !m_ReadOnly;
                    btnUpdate.Enabled = !m_ReadOnly;
                    UsageDataGridView.ReadOnly = m_ReadOnly;
                    pasteLiveLinkToolStripMenuItem.Enabled = !m_ReadOnly;
                }
            }
        }

        private void UsageDataGridViewCellContentDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0)
            {
                return;
            }

            var item = (RenderedLink)UsageDataGridView.Rows[e.RowIndex].DataBoundItem;
            if (e.ColumnIndex == UpdateMethod.Index) // toggle if item double clicked
            {
                // Double-clicking toggles between the two modes. Any value other than Automatic
                // becomes Automatic.
                item.UpdateMethod = item.UpdateMethod == LiveLinkUpdateMethod.Automatic ? LiveLinkUpdateMethod.Manual : LiveLinkUpdateMethod.Automatic;
            }
        }

        private void btnCopyTable_Click(object sender, EventArgs e)
        {
            // Does nothing when the selected source has no links.
            if (m_LinksForSelectedSource.Any())
            {
                var writer = new LiveLinksClipboardWriter();
                writer.CopyToClipboard(m_LinksForSelectedSource);
            }
        }
    }
}
