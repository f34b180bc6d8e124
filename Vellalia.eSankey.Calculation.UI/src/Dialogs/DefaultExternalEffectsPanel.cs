/*
 * Lets the user edit the external effects of a process specification in a virtual-mode grid, where
 * each row's Tag holds one ExternalEffectItemModel from the specification's own dictionary. Init
 * binds the entry collection and specification and builds the rows. ValueNeeded then reads every
 * cell from the tagged item, and ValuePushed and the dirty-state handler write edits back into
 * that same item. Insert and Remove change the dictionary and the grid rows together, so row count
 * and item count stay equal. UpdateErrorState copies the matching calculation errors into
 * myErrors, which ValueNeeded uses to draw the error column.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Vellalia.eSankey.Calculation.DomainModel.Entries;
using Vellalia.eSankey.Calculation.DomainModel.Nets;
using Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications;
using Vellalia.eSankey.Calculation.DomainModel.Properties;
using Vellalia.eSankey.Calculation.Engine.Engine;
using Vellalia.eSankey.Calculation.UI.Entries;
using Vellalia.eSankey.Calculation.UI.ProcessSpecification;

namespace Vellalia.eSankey.Calculation.UI.Dialogs
{
	/// <summary>
	/// Implements ISpecificationPanel, so the host finds it by the static guid and drives it
	/// through Init, UpdateErrorState and EndEdit.
	/// </summary>
	public class DefaultExternalEffectsPanel : System.Windows.Forms.UserControl, ISpecificationPanel
	{
		private System.ComponentModel.IContainer components;
		#region control
		private System.Windows.Forms.ToolStrip toolStrip1;
		internal System.Windows.Forms.ToolStripDropDownButton InsertItemButton;
		internal System.Windows.Forms.ToolStripButton RemoveItemButton;
		internal System.Windows.Forms.DataGridView DataGridView;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.ImageList imageList3;
		private System.Windows.Forms.ImageList imageListErrorImages;
		private System.Windows.Forms.DataGridViewImageColumn ErrorColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn VariableColumn;
		private System.Windows.Forms.DataGridViewComboBoxColumn EffectColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn EffectIdxColumn;
		private MaterialColumn ExternalEffectColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn UnitColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn DescriptionColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn ReadOnlyColumn;
		#endregion

        #region additional fields
        /// <summary>
        /// Maps column objects to their current grid indexes; every cell handler compares
        /// e.ColumnIndex against it rather than against fixed numbers.
        /// </summary>
        protected DataGridSupport dgs;

        protected ProcessSpecificationModel specification;
        /// <summary>
        /// Prefix passed to MakeUnique for new items and for fallback when a typed name cannot be
        /// used as an identifier.
        /// </summary>
        protected string defaultPrefix = "EX";

        private string title = "External Effects";
        #endregion


		public static Guid guid = Guid.Parse("71A3B07B-F0A6-4554-AD64-A86D6411CFF9");
		public Guid GUID { get { return guid; } }

		public IEntryCollectionWithMru Entries { get; private set; }
        public PropertyCollection Properties { get; private set; }
		
        /// <summary>
        /// Live view of the specification's dictionary, keyed by item Id; inserts, removals and
        /// renames here change the specification itself.
        /// </summary>
        private Dictionary<string, ExternalEffectItemModel> items { get { return specification.DataSet.ExternalEffects; } }
		/// <summary>
		/// Errors for this panel's items only, keyed by the upper-cased item Id so lookups ignore
		/// case.
		/// </summary>
		private Dictionary<string, ICalculationError> myErrors = new Dictionary<string, ICalculationError>();

        public ProcessModel Node { get; private set; }

        /// <summary>
        /// An empty title falls back to the control's Name; the setter trims, so a blank value also
        /// ends up showing Name.
        /// </summary>
        public string Title { get { if (title.Length < 1) return Name; return title; } set { title = value.Trim(); } }

        public System.EventHandler Changed { get; set; }
		public int Index { get; private set; }

		public ImageList EntryImageList { get; set; }
		public ExtensionType Capabilities { get; set; }

		bool ISpecificationPanel.Visible { get { return Visible; } set { Visible = value; } }
		/// <summary>
		/// True for the four calculated or dimensionless specification types; the host reads it, as
		/// the panel itself never checks it.
		/// </summary>
		public bool Disabled { get { return specification.DataSet.ProcessSpecificationType == ProcessSpecificationType.DimensionlessNumber || specification.DataSet.ProcessSpecificationType == ProcessSpecificationType.CalculatedFromDefined || specification.DataSet.ProcessSpecificationType == ProcessSpecificationType.CalculatedByDimension || specification.DataSet.ProcessSpecificationType == ProcessSpecificationType.CalculatedFromRelation; } }


		public DefaultExternalEffectsPanel()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			Capabilities = ExtensionType.None;
		}

        public void Init(IEntryCollectionWithMru entryCollection, PropertyCollection properties, ProcessModel aNode, ProcessSpecificationModel aSpecification, IEnumerable<ArrowModel> incomingArrows, IEnumerable<ArrowModel> outgoingArrows, int index, IEnumerable<StorageModel> storages)
		{
			Index = index;

			Changed = null;
			// DataGridSupport is created only once, so repeated Init calls reuse the same index
			// map.
			if (dgs == null) dgs = new DataGridSupport(DataGridView);
			// The entry column paints two images: a flag picked from imageList1 by the hidden
			// effect-index column, and a lock picked from imageList3 by the hidden read-only
			// column.
			ExternalEffectColumn.ImageListLeft = imageList1;
			ExternalEffectColumn.ColumnIndexLeft = dgs.IndexOfColumn(EffectIdxColumn);
			ExternalEffectColumn.ImageListRight = imageList3;
			ExternalEffectColumn.ColumnIndexRight = dgs.IndexOfColumn(ReadOnlyColumn);
            
            this.Entries = entryCollection;
            this.Node = aNode;
			this.specification = aSpecification;
            
            this.defaultPrefix = "EX";

			if (dgs == null) dgs = new DataGridSupport(DataGridView);
			DataGridView.VirtualMode = true;
			DataGridView.ReadOnly = false;
			DataGridView.AllowUserToAddRows = false;
			DataGridView.AllowUserToDeleteRows = false;

			// Rows are built only when a specification with a dictionary is present; otherwise the
			// grid keeps whatever rows it had.
			if (this.specification != null && items != null)
			{
				CreateRows();
			}

			CheckButtons();
		}

        /// <summary>
        /// Level ends as the highest ErrorLevel among matched items, or NoError when varErrors is
        /// null or nothing matches; functionErrors is not read here.
        /// </summary>
        public void UpdateErrorState(Dictionary<string, ICalculationError> varErrors, Dictionary<int, ICalculationError> functionErrors, out ErrorLevel level)
		{
			level = ErrorLevel.NoError;
			myErrors.Clear();
			if (varErrors != null)
			{
				foreach (ExternalEffectItemModel item in items.Values)
				{
					string key = item.Id.ToUpper();
					if (varErrors.ContainsKey(key))
					{
						ICalculationError error = varErrors[key];
                        if (error.ErrorLevel > level) level = error.ErrorLevel;
						myErrors[key] = error;
					}
				}
			}
            // The error column is shown only while at least one item has an error.
            ErrorColumn.Visible = myErrors.Count > 0;
		}

		protected virtual void CheckButtons()
		{
			InsertItemButton.Enabled = true;
			RemoveItemButton.Enabled = items.Count > 0;
		}

		/// <summary>
		/// Adds one row and copies it for the rest, then tags the rows in the dictionary's
		/// enumeration order; with three items, rows 0 to 2 get the items in the order Values
		/// yields them.
		/// </summary>
		private void CreateRows()
		{
			DataGridView.Rows.Clear();

			if (items.Count > 0)
			{
				DataGridView.Rows.Add();
				if (items.Count > 1) DataGridView.Rows.AddCopies(0, items.Count - 1);
				int i = 0;
                foreach (ExternalEffectItemModel item in items.Values)
				{
					DataGridView.Rows[i].Tag = item;
					i++;
				}
			}
		}

		/// <summary>
		/// Pads to at least two digits: 5 gives "05", 12 stays "12", 100 gives "100".
		/// </summary>
		private string IntToIdx(int idx)
		{
			string result = idx.ToString();
			if (result.Length < 2) result = "0" + result;
			return result;
		}

		/// <summary>
		/// The first candidate is baseId alone when isDefaultIdentifier is true, otherwise baseId
		/// plus "00"; the suffix then counts up until ExistsID, which skips the id given in
		/// notGuid, reports it free. With "EX" as the bare candidate and "EX" taken, the next try
		/// is "EX01".
		/// </summary>
		private string MakeUnique(string aPrefix, string notGuid)
		{
			bool isDefaultIdentifier;
			string baseId = Helpers.CreateValidIdentifier(aPrefix, defaultPrefix, out isDefaultIdentifier);
            string result = baseId;
			int idx = 0;
            // A prefix other than the default always gets a numeric suffix. For example, prefix
            // "EX" with "EX" and "EX01" taken gives "EX02".
            if (!isDefaultIdentifier) result = baseId + IntToIdx(idx);
			while (specification.DataSet.ExistsID(result, notGuid))
			{
				idx++;
				result = baseId + IntToIdx(idx);
			}
			return result;
		}

		protected void DataGridView_ValueNeeded(object sender, DataGridViewCellValueEventArgs e)
		{
			ValueNeeded(e);
		}

		/// <summary>
		/// Virtual-mode read: out-of-range rows and rows without an item tag show an empty string,
		/// and each column returns one derived value from the tagged item.
		/// </summary>
		protected void ValueNeeded(DataGridViewCellValueEventArgs e)
		{
			if ((e.RowIndex < 0) | (e.RowIndex >= DataGridView.Rows.Count))
			{
				e.Value = string.Empty;
				return;
			}
			ExternalEffectItemModel item = null;
			DataGridViewRow row = DataGridView.Rows[e.RowIndex];
			if ((row.Tag != null) && (row.Tag is ExternalEffectItemModel))
			{
				item = row.Tag as ExternalEffectItemModel;
                if (e.ColumnIndex == dgs.IndexOfColumn(VariableColumn))
				{
					e.Value = item.Id;
					return;
				}
				if (e.ColumnIndex == dgs.IndexOfColumn(ErrorColumn))
				{
					string key = item.Id.ToUpper();
					if (myErrors.ContainsKey(key))
					{
						ICalculationError error = myErrors[key];
						// The ErrorLevel value is used directly as the image index; the list holds
						// Empty, Info, Warning and Error at 0 to 3.
						e.Value = imageListErrorImages.Images[(int)error.ErrorLevel];
						DataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].ToolTipText = error.Message;
					}
					else
					{
						e.Value = imageListErrorImages.Images[0];
						DataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].ToolTipText = string.Empty;
					}
					return;
				}
				if (e.ColumnIndex == dgs.IndexOfColumn(EffectColumn))
				{
					e.Value = item.Effect.ToString();
					return;
				}
				if (e.ColumnIndex == dgs.IndexOfColumn(EffectIdxColumn))
				{
					// Shifted by one so that a non-negative effect value never selects image 0 in
					// imageList1.
					e.Value = 1 + (int)item.Effect;
					return;
				}
                if (e.ColumnIndex == dgs.IndexOfColumn(ExternalEffectColumn))
				{
                    // When the entry id no longer resolves, the raw id text is shown instead of a
                    // name.
                    IEntry entry = Entries[item.EntryId];
					if (entry != null)
						e.Value = entry.Name;
					else
                        e.Value = item.EntryId.ToString();
					return;
				}
                if (e.ColumnIndex == dgs.IndexOfColumn(DescriptionColumn))
				{
					e.Value = item.Description;
					return;
				}
				if (e.ColumnIndex == dgs.IndexOfColumn(ReadOnlyColumn))
				{
					// Yields 1 only for a resolved read-only entry, selecting the lock image;
					// unresolved entries count as 0.
					int idx = 0;
                    IEntry entry = Entries[item.EntryId]; ;
					if (entry != null)
					{
						if (entry.ReadOnly)
							idx = 1;
					}
                    e.Value = idx;
					return;
                }
                if (e.ColumnIndex == dgs.IndexOfColumn(UnitColumn))
                {
                    IEntry entry = Entries[item.EntryId]; ;
                    if (entry != null)
                    {
                        e.Value = entry.UnitName;
                    }
                    else
                    {
                        e.Value = string.Empty;
                    }
                    return;
                }
				e.Value = string.Empty;
				return;
			}
			e.Value = string.Empty;

		}

		protected void DataGridView_ValuePushed(object sender, DataGridViewCellValueEventArgs e)
		{
			ValuePushed(e);
		}

		/// <summary>
		/// Virtual-mode write: only the variable, effect and description columns are stored; any
		/// other column is ignored.
		/// </summary>
		protected void ValuePushed(DataGridViewCellValueEventArgs e)
		{
			if ((e.RowIndex < 0) | (e.RowIndex >= DataGridView.Rows.Count))
				return;

			ExternalEffectItemModel item = null;
			DataGridViewRow row = DataGridView.Rows[e.RowIndex];
			if ((row.Tag != null) && (row.Tag is ExternalEffectItemModel))
			{
				item = row.Tag as ExternalEffectItemModel;

                if (e.ColumnIndex == dgs.IndexOfColumn(VariableColumn))
				{
                    string oldId = item.Id;
					// The old id is passed as the exclusion, so an unchanged name comes back as
					// itself; items then already holds newId and nothing is rekeyed.
					string newId = MakeUnique(e.Value.ToString(), oldId);
                    if (items.ContainsKey(oldId) && !items.ContainsKey(newId))
					{
						// The dictionary key is renamed after the item, using the value read back
						// from item.Id, so key and Id stay equal.
						item.Id = newId;
						newId = item.Id;
						items.Remove(oldId);
						items[newId] = item;
						return;
					}
				}
                else if (e.ColumnIndex == dgs.IndexOfColumn(EffectColumn))
				{
					ExternalEffect value = ExternalEffect.Negative;
					// Any text other than the Positive name is stored as Negative.
					if (e.Value.ToString() == ExternalEffect.Positive.ToString())
						value = ExternalEffect.Positive;
					item.Effect = value;
					return;
				}
                else if (e.ColumnIndex == dgs.IndexOfColumn(DescriptionColumn))
				{
					item.Description = e.Value.ToString();
					return;
				}
			}
		}

		private void InsertItemButton_Click(object sender, System.EventArgs e)
        {
            // A click only inserts directly when no MRU drop-down items exist; otherwise the
            // drop-down menu handles insertion.
            if (InsertItemButton.DropDownItems.Count < 1)
            {
                InsertItemButton.Visible = false;
                InsertItemButton.Visible = true;
                Insert(null);
            }
		}

		/// <summary>
		/// Lists every entry the filter accepts and returns the dialog's selection, or null when
		/// the dialog is not closed with OK.
		/// </summary>
		public IEntry SearchMaterialDialog(MaterialFilter filter)
		{
			IEntry result = null;
			DialogSearchEntry dlg = new DialogSearchEntry(Entries.MruEntries);
			dlg.ListView.Items.Clear();
			for (int i = 0; i < Entries.Count; i++)
			{
				IEntry entry = Entries[i];
				if (filter.ValidMaterial(entry))
				{
					MaterialListViewItem item = new MaterialListViewItem();
					item.Material = entry;
					dlg.ListView.Items.Add(item);
				}
			}
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				result = dlg.SelectedMaterial;
			}
			return result;
		}

		private void Insert(IEntry defaultMaterial)
		{
			// Commits any open cell edit first, so the pending value reaches the model before rows
			// change.
			EndEdit();
			InsertEntry(defaultMaterial);
		}

		private void InsertEntry(IEntry defaultEntry)
		{
			if (Entries != null)
			{
                IEntry entry = defaultEntry;
                if (defaultEntry == null)
                {
                    MaterialFilter filter = new MaterialFilter();
                    entry = SearchMaterialDialog(filter);
                }
                if (entry != null)
                {
                    // Each entry may appear once; a second insert of the same EntryId only shows a
                    // message.
                    if (Find(entry.Id) == null)
                    {
                        // New items start with a unique default-prefixed id, a Negative effect and
                        // an empty description, and are added to the dictionary and as a selected
                        // grid row.
                        ExternalEffectItemModel anEffect = new ExternalEffectItemModel(MakeUnique(defaultPrefix, null), 0, entry.Id, ExternalEffect.Negative, string.Empty);

                        items.Add(anEffect.Id, anEffect);
                        int index = DataGridView.Rows.Add();
                        DataGridView.Rows[index].Tag = anEffect;
                        DataGridView.Rows[index].Selected = true;
                    }
                    else
                    {
                        MessageBox.Show("Entry '" + entry.Name + "' already exists!", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
			}
			CheckButtons();
		}

        /// <summary>
        /// Linear search by EntryId; returns the first match or null.
        /// </summary>
        private ExternalEffectItemModel Find(EntryId id)
		{
            ExternalEffectItemModel result = null;
            foreach (ExternalEffectItemModel effect in items.Values)
			{
                if (effect.EntryId == id)
                {
                    result = effect;
                    break;
                }
			}
			return result;
		}

		private void RemoveItemButton_Click(object sender, System.EventArgs e)
		{
			EndEdit();
			Remove();
		}

		/// <summary>
		/// Acts on the first selected row only, and the grid allows one selection. The bound check
		/// against items.Count relies on rows and items staying in step. An entry that no longer
		/// resolves gives no prompt and is not removed.
		/// </summary>
		protected virtual void Remove()
		{
			if (DataGridView.SelectedRows.Count > 0)
			{
				int i = DataGridView.SelectedRows[0].Index;
				if ((i >= 0) && (i < items.Count))
				{
                    ExternalEffectItemModel item = null;
					DataGridViewRow row = DataGridView.Rows[i];
					if ((row.Tag != null) && (row.Tag is ExternalEffectItemModel))
					{
						item = row.Tag as ExternalEffectItemModel;
                        IEntry entry = Entries[item.EntryId];
						if (entry != null)
						{
							if (MessageBox.Show("Remove entry '" + entry.Name + "'?", "Confirmation", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)  
							{
								items.Remove(item.Id);
								DataGridView.Rows.RemoveAt(i);
								// After a removal the first remaining row is selected, which keeps
								// the Remove button targeting a row.
								if (DataGridView.Rows.Count > 0)
									DataGridView.Rows[0].Selected = true;
							}
						}
					}
				}
			}
			CheckButtons();
		}

		public void EndEdit()
		{
			DataGridView.EndEdit();
		}

		/// <summary>
		/// Applies a combo choice to the item as soon as it changes, before the cell commits, and
		/// repaints the entry cell so its flag image follows the new effect at once.
		/// </summary>
		private void DataGridView_CurrentCellDirtyStateChanged(object sender, System.EventArgs e)
		{
            if (DataGridView.CurrentCell.ColumnIndex == dgs.IndexOfColumn(EffectColumn))
			{
				DataGridViewCell cell = DataGridView.CurrentCell;
				// Fires only when the edited text differs from the committed text, so reopening
				// the combo without a change does nothing.
				if ((cell.EditedFormattedValue != null) && (cell.FormattedValue != null) && (cell.EditedFormattedValue.ToString() != cell.FormattedValue.ToString()))
				{
					ExternalEffect value = ExternalEffect.Negative;
					if (cell.EditedFormattedValue.ToString() == ExternalEffect.Positive.ToString())
						value = ExternalEffect.Positive;
					int idx = DataGridView.CurrentRow.Index;
					if ((idx >= 0) & (idx < DataGridView.Rows.Count))
					{
						DataGridViewRow row = DataGridView.Rows[idx];
						if (row.Tag != null && row.Tag is ExternalEffectItemModel)
						{
                            (row.Tag as ExternalEffectItemModel).Effect = value;
                            DataGridView.InvalidateCell(dgs.IndexOfColumn(ExternalEffectColumn), idx);
						}
					}
				}
			}
		}

		private void InsertItemButton_DropDownOpening(object sender, System.EventArgs e)
		{
			InsertItemButton.DropDown.Tag = InsertItemButton;
			// The MRU menu is rebuilt on each opening from the current MRU list; picks go to
			// InsertMaterialClick and the search item to SearchMaterialClick.
			HelperFunctions.CreateMruMenu(Capabilities, Entries.MruEntries, InsertItemButton.DropDownItems, EntryImageList, ExtensionType.Material, InsertMaterialClick, SearchMaterialClick, false, 1);
		}

		private void SearchMaterialClick(object sender, EventArgs e)
		{
			Insert(null);
		}

		private void InsertMaterialClick(object sender, EventArgs e)
		{
			if ((sender != null) && (sender is ToolStripMenuItem))
			{
				ToolStripMenuItem tItem = sender as ToolStripMenuItem;
				if (tItem.Tag != null && tItem.Tag is MruEntry)
				{
					// A menu item's MruEntry is resolved against Entries; the entry is moved into
					// the MRU list before being inserted.
					IEntry entry = Entries[(tItem.Tag as MruEntry).Id];
					if (entry != null)
					{
						Entries.MruEntries.Add(entry);
						Insert(entry);
					}
				}
			}
		}

		public void OnChanged(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Releases the designer's component container, which owns the image lists, only when
			// disposing explicitly.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Designer Generated Code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DefaultExternalEffectsPanel));
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.InsertItemButton = new System.Windows.Forms.ToolStripDropDownButton();
			this.RemoveItemButton = new System.Windows.Forms.ToolStripButton();
			this.DataGridView = new System.Windows.Forms.DataGridView();
			this.ErrorColumn = new System.Windows.Forms.DataGridViewImageColumn();
			this.VariableColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.EffectColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.EffectIdxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ExternalEffectColumn = new Vellalia.eSankey.Calculation.UI.Dialogs.MaterialColumn();
			this.UnitColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.DescriptionColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ReadOnlyColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.imageList3 = new System.Windows.Forms.ImageList(this.components);
			this.imageListErrorImages = new System.Windows.Forms.ImageList(this.components);
			this.toolStrip1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.DataGridView)).BeginInit();
			this.SuspendLayout();
			// 
			// toolStrip1
			// 
			this.toolStrip1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.InsertItemButton,
            this.RemoveItemButton});
			this.toolStrip1.Location = new System.Drawing.Point(0, 236);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.Size = new System.Drawing.Size(822, 25);
			this.toolStrip1.TabIndex = 1;
			this.toolStrip1.Text = "toolStrip1";
			// 
			// InsertItemButton
			// 
			this.InsertItemButton.Image = ((System.Drawing.Image)(resources.GetObject("InsertItemButton.Image")));
			this.InsertItemButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.InsertItemButton.Name = "InsertItemButton";
			this.InsertItemButton.Size = new System.Drawing.Size(65, 22);
			this.InsertItemButton.Text = "Insert";
			this.InsertItemButton.DropDownOpening += new System.EventHandler(this.InsertItemButton_DropDownOpening);
			this.InsertItemButton.Click += new System.EventHandler(this.InsertItemButton_Click);
			// 
			// RemoveItemButton
			// 
			this.RemoveItemButton.Image = ((System.Drawing.Image)(resources.GetObject("RemoveItemButton.Image")));
			this.RemoveItemButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.RemoveItemButton.Name = "RemoveItemButton";
			this.RemoveItemButton.Size = new System.Drawing.Size(70, 22);
			this.RemoveItemButton.Text = "Remove";
			this.RemoveItemButton.Click += new System.EventHandler(this.RemoveItemButton_Click);
			// 
			// DataGridView
			// 
			this.DataGridView.AllowUserToAddRows = false;
			this.DataGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.DataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.DataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ErrorColumn,
            this.VariableColumn,
            this.EffectColumn,
            this.EffectIdxColumn,
            this.ExternalEffectColumn,
            this.UnitColumn,
            this.DescriptionColumn,
            this.ReadOnlyColumn});
			this.DataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.DataGridView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
			this.DataGridView.Location = new System.Drawing.Point(0, 0);
			this.DataGridView.MultiSelect = false;
			this.DataGridView.Name = "DataGridView";
			this.DataGridView.RowHeadersVisible = false;
			this.DataGridView.Size = new System.Drawing.Size(822, 236);
			this.DataGridView.TabIndex = 2;
			this.DataGridView.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.DataGridView_ValueNeeded);
			this.DataGridView.CellValuePushed += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.DataGridView_ValuePushed);
			this.DataGridView.CurrentCellDirtyStateChanged += new System.EventHandler(this.DataGridView_CurrentCellDirtyStateChanged);
			// 
			// ErrorColumn
			// 
			this.ErrorColumn.HeaderText = "E";
			this.ErrorColumn.Name = "ErrorColumn";
			this.ErrorColumn.ReadOnly = true;
			this.ErrorColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			this.ErrorColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
			this.ErrorColumn.Width = 20;
			// 
			// VariableColumn
			// 
			this.VariableColumn.HeaderText = "Variable";
			this.VariableColumn.Name = "VariableColumn";
			this.VariableColumn.Width = 80;
			// 
			// EffectColumn
			// 
			this.EffectColumn.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.ComboBox;
			this.EffectColumn.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.EffectColumn.HeaderText = "Effect";
			this.EffectColumn.Items.AddRange(new object[] {
            "Negative",
            "Positive"});
			this.EffectColumn.Name = "EffectColumn";
			this.EffectColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.EffectColumn.Width = 80;
			// 
			// EffectIdxColumn
			// 
			this.EffectIdxColumn.HeaderText = "EffectIdx";
			this.EffectIdxColumn.Name = "EffectIdxColumn";
			this.EffectIdxColumn.Visible = false;
			// 
			// ExternalEffectColumn
			// 
			this.ExternalEffectColumn.ColumnIndexLeft = 0;
			this.ExternalEffectColumn.ColumnIndexRight = 0;
			this.ExternalEffectColumn.FillWeight = 200F;
			this.ExternalEffectColumn.HeaderText = "Entry";
			this.ExternalEffectColumn.ImageListLeft = null;
			this.ExternalEffectColumn.ImageListRight = null;
			this.ExternalEffectColumn.Name = "ExternalEffectColumn";
			this.ExternalEffectColumn.ReadOnly = true;
			this.ExternalEffectColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.ExternalEffectColumn.Width = 300;
			// 
			// UnitColumn
			// 
			this.UnitColumn.HeaderText = "Unit";
			this.UnitColumn.Name = "UnitColumn";
			this.UnitColumn.ReadOnly = true;
			this.UnitColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.UnitColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.UnitColumn.Width = 60;
			// 
			// DescriptionColumn
			// 
			this.DescriptionColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.DescriptionColumn.FillWeight = 200F;
			this.DescriptionColumn.HeaderText = "Description";
			this.DescriptionColumn.Name = "DescriptionColumn";
			// 
			// ReadOnlyColumn
			// 
			this.ReadOnlyColumn.HeaderText = "RO";
			this.ReadOnlyColumn.Name = "ReadOnlyColumn";
			this.ReadOnlyColumn.Visible = false;
			this.ReadOnlyColumn.Width = 50;
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "Flag_Unspec.png");
			this.imageList1.Images.SetKeyName(1, "Flag_Bad.png");
			this.imageList1.Images.SetKeyName(2, "Flag_Good.png");
			// 
			// imageList3
			// 
			this.imageList3.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList3.ImageStream")));
			this.imageList3.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList3.Images.SetKeyName(0, "Empty.png");
			this.imageList3.Images.SetKeyName(1, "Locked.png");
			// 
			// imageListErrorImages
			// 
			this.imageListErrorImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListErrorImages.ImageStream")));
			this.imageListErrorImages.TransparentColor = System.Drawing.Color.Transparent;
			this.imageListErrorImages.Images.SetKeyName(0, "Empty.png");
			this.imageListErrorImages.Images.SetKeyName(1, "Icon_Info.png");
			this.imageListErrorImages.Images.SetKeyName(2, "Icon_Warning.png");
			this.imageListErrorImages.Images.SetKeyName(3, "Icon_Error.png");
			// 
			// DefaultExternalEffectsPanel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.DataGridView);
			this.Controls.Add(this.toolStrip1);
			this.Name = "DefaultExternalEffectsPanel";
			this.Size = new System.Drawing.Size(822, 261);
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.DataGridView)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
