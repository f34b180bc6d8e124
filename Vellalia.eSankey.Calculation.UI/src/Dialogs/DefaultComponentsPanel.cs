/*
 * Shows and edits the component list of one material entry in a grid, and reports each change
 * through ComponentsChanged. The grid runs in virtual mode: its rows are empty placeholders,
 * CellValueNeeded reads each cell from the Components collection by row index, and CellValuePushed
 * writes edited quantities back. For this to work, the grid row count must match Components.Count,
 * so insert and remove always change both. InitPanel must run before any other member, since it
 * creates the grid helper and sets Materials and Components. New components come either from a
 * search dialog or from the recently used menu on the Insert button.
 */
using Vellalia.eSankey.Calculation.DomainModel;
using Vellalia.eSankey.Calculation.DomainModel.Entries;
using Vellalia.eSankey.Calculation.DomainModel.Nets;
using Vellalia.eSankey.Calculation.UI.Entries;
using System;
using System.Windows.Forms;

namespace Vellalia.eSankey.Calculation.UI.Dialogs
{
    public class DefaultComponentsPanel : UserControl
    {
        /// <summary>
        /// Grid helper used to map column objects to their indices; created on first InitPanel or
        /// SetupPanel call and then reused.
        /// </summary>
        protected DataGridSupport dgs;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolStrip toolStrip1;
        internal System.Windows.Forms.ToolStripDropDownButton InsertItemButton;
        internal System.Windows.Forms.ToolStripButton RemoveItemButton;
        internal System.Windows.Forms.DataGridView DataGridView;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.DataGridViewTextBoxColumn ItemType;
        private MaterialColumn Item;
        private System.Windows.Forms.DataGridViewTextBoxColumn Quantity;
        private System.Windows.Forms.DataGridViewTextBoxColumn ItemUnit;

        #region Event ComponentsChanged

        /// <summary>
        /// Occurs when the Components changed.
        /// </summary>
        public EventHandler ComponentsChanged;

        #endregion

        #region Properties

        /// <summary>
        /// The Materials
        /// </summary>
        public IEntryCollectionWithMru Materials { get; private set; }

        /// <summary>
        /// The Material
        /// </summary>
        public IEntry Material { get; private set; }

        /// <summary>
        /// The components.
        /// </summary>
        public LocalComponentCollection Components { get; private set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the panel.
        /// </summary>
        public DefaultComponentsPanel()
        {
            InitializeComponent();
            Material = null;
            // Components stays null until InitPanel runs, so the grid handlers and buttons need
            // InitPanel first.
            Components = null;
        }

        #endregion

        #region Initializing

        /// <summary>
        /// Initializes this panel.
        /// </summary>
        public void InitPanel(IEntryCollectionWithMru myMaterials, IEntry myMaterial, LocalComponentCollection components)
        {
            if (dgs == null)
            {
                dgs = new DataGridSupport(DataGridView);
            }

            this.Item.ImageListLeft = this.imageList1;
            // The Item column gets the image list and the index of the hidden ItemType column,
            // whose cell value is computed in ValueNeeded.
            this.Item.ColumnIndexLeft = dgs.IndexOfColumn(this.ItemType);

            this.Materials = myMaterials;
            this.Material = myMaterial;

            // Without an owning material, the passed collection is ignored and an empty one is
            // used instead.
            if (Material == null)
            {
                Components = new LocalComponentCollection();
            }
            else
            {
                Components = components;
            }

            // The grid is disabled when there is no owning material, so nothing can be edited.
            DataGridView.Enabled = Material != null;
            // Order matters: components are checked before the rows are built, so the row count
            // matches the cleaned collection.
            CheckComponents();
            SetupPanel();
            CreateRows();
            CheckButtons();
        }

        /// <summary>
        /// Walks the components from last to first so that RemoveAt does not shift indices still to
        /// be visited. Any component whose GUID is not in Materials is dropped; each remaining one
        /// gets its ReferenceObject set to the matching entry, which the cell handlers later rely
        /// on.
        /// </summary>
        private void CheckComponents()
        {
            for (int i = Components.Count - 1; i >= 0; i--)
            {
                CustomProperty cp = Components[i];
                IEntry ent = Materials[new EntryId(cp.GUID)];
                if (ent == null)
                {
                    Components.List.RemoveAt(i);
                }
                else
                {
                    cp.ReferenceObject = ent;
                }
            }
        }

        #endregion

        #region Initializing

        /// <summary>
        /// Bereitet das Panel richtig auf.
        /// </summary>
        private void SetupPanel()
        {
            if (dgs == null)
            {
                dgs = new DataGridSupport(DataGridView);
            }

            DataGridView.VirtualMode = true;
            DataGridView.ReadOnly = false;

            DataGridView.AllowUserToAddRows = false;
            DataGridView.AllowUserToDeleteRows = false;
        }

        /// <summary>
        /// Prueft die Menues.
        /// </summary>
        private void CheckButtons()
        {
            InsertItemButton.Enabled = true;
            // Remove is only enabled while there is at least one component.
            RemoveItemButton.Enabled = Components.Count > 0;
        }

        /// <summary>
        /// Erstellt die Reihen.
        /// </summary>
        private void CreateRows()
        {
            // Rows hold no data in virtual mode, so only their count matters. For 3 components,
            // one row is added, then AddCopies adds 2 more copies of it, for 3 rows.
            DataGridView.Rows.Clear();

            if (Components.Count > 0)
            {
                DataGridView.Rows.Add();

                if (Components.Count > 1)
                {
                    DataGridView.Rows.AddCopies(0, Components.Count - 1);
                }
            }
        }

        /// <summary>
        /// Bereitet die Zeilen auf.
        /// </summary>
        protected void DataGridView_ValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            ValueNeeded(e);
        }

        /// <summary>
        /// Returns an empty string for rows outside the collection and for unknown columns. The
        /// bounds test uses the non-short-circuit operator, so both comparisons are always
        /// evaluated. The cast of cp.Value needs it to hold a boxed double, and ReferenceObject
        /// must be an IEntry, which CheckComponents sets.
        /// </summary>
        protected virtual void ValueNeeded(DataGridViewCellValueEventArgs e)
        {
            if (e.RowIndex < 0 | e.RowIndex >= Components.Count)
            {
                e.Value = string.Empty;
                return;
            }

            var cp = Components[e.RowIndex];
            var ent = cp.ReferenceObject as IEntry;
            double value = (double)cp.Value;
            if (e.ColumnIndex == dgs.IndexOfColumn(this.ItemType))
            {
                // The hidden ItemType column holds the entry type as an integer plus 2.
                e.Value = (int)ent.EntryType + 2;
                return;
            }

            if (e.ColumnIndex == dgs.IndexOfColumn(this.Item))
            {
                e.Value = ent.Name;
                return;
            }

            if (e.ColumnIndex == dgs.IndexOfColumn(this.ItemUnit))
            {
                e.Value = ent.UnitName;
                return;
            }

            if (e.ColumnIndex == dgs.IndexOfColumn(this.Quantity))
            {
                e.Value = value;
                return;
            }

            // An alles andere
            e.Value = string.Empty;
        }


        /// <summary>
        /// Prueft die Werte.
        /// </summary>
        protected void DataGridView_ValuePushed(object sender, DataGridViewCellValueEventArgs e)
        {
            ValuePushed(e);
        }

        /// <summary>
        /// Only the Quantity column is handled; the other columns are read only. Input that cannot
        /// be converted, or is negative, is stored as 0. For example, "abc" makes Convert throw and
        /// gives 0, and "-3" also gives 0. The event carries the new value and fires only when the
        /// stored value actually changed, so entering "-3" over an existing 0 raises nothing.
        /// </summary>
        protected virtual void ValuePushed(DataGridViewCellValueEventArgs e)
        {
            if (e.RowIndex < 0 | e.RowIndex >= Components.Count)
            {
                return;
            }

            var cp = Components[e.RowIndex];
            var ent = cp.ReferenceObject as IEntry;

            if (e.ColumnIndex == dgs.IndexOfColumn(this.Quantity))
            {
                double val = 0;
                try
                {
                    val = Convert.ToDouble(e.Value);
                    if (val < 0)
                    {
                        val = 0;
                    }
                }
                catch
                {
                    val = 0;
                }

                // The old value is read before the update so that unchanged edits raise no event.
                double oldval = (double)cp.Value;

                UpdateComponent(cp, val);

                // Aenderungen mitteilen.
                if (oldval != val && ComponentsChanged != null)
                {
                    ComponentEventArgs ea = new ComponentEventArgs();
                    ea.Owner = Material;
                    ea.Component = ent;
                    ea.Mode = NodeUpdateModes.ValueChanged;
                    ea.Value = val;
                    ComponentsChanged(this, ea);
                }
            }
        }

        private void UpdateComponent(CustomProperty component, double value)
        {
            // Setzt den übergebenen Wert auf das LocalMaterial.
            component.Value = value;
        }

        #endregion

        #region Insert

        /// <summary>
        /// Prüft den Klick auf dem Button ob es notwendig ist einen Import vorher zu starten.
        /// </summary>		
        private void InsertItemButton_Click(object sender, EventArgs e)
        {
            // Acts only while the drop-down has no items; once DropDownOpening has filled the
            // menu, a click does nothing here.
            if (InsertItemButton.DropDownItems.Count < 1)
            {
                InsertItemButton.Visible = false;
                InsertItemButton.Visible = true;
                Insert(null);
            }
        }

        /// <summary>
        /// Lists every material that passes the filter in a search dialog built with the MRU
        /// entries. Returns the selected material if the dialog ends with OK, otherwise null.
        /// </summary>
        public IEntry SearchMaterialDialog(MaterialFilter filter)
        {
            IEntry newMaterial = null;
            var searchForm = new DialogSearchEntry(Materials.MruEntries);

            searchForm.ListView.Items.Clear();
            for (int i = 0; i < Materials.Count; i++)
            {
                IEntry m = Materials[i];
                if (filter.ValidMaterial(m))
                {
                    var item = new MaterialListViewItem();
                    item.Material = m;
                    searchForm.ListView.Items.Add(item);
                }
            }
            if (searchForm.ShowDialog() == DialogResult.OK)
            {
                newMaterial = searchForm.SelectedMaterial;
            }
            return newMaterial;
        }

        /// <summary>
        /// Erstellt einen neuen Stoff.
        /// </summary>
        private void Insert(IEntry defaultMaterial)
        {
            if (Materials != null)
            {
                IEntry newMat = defaultMaterial;
                if (defaultMaterial == null)
                {
                    var filter = new MaterialFilter();
                    newMat = SearchMaterialDialog(filter);
                }

                if (newMat != null)
                {
                    if (Components.FindProperty(newMat.Id.Guid) == null)
                    {
                        int rowIndex = InsertComponent(newMat);
                        // The new component and the new row are both appended, so the returned row
                        // index matches the new component's index.
                        DataGridView.Rows[rowIndex].Selected = true;

                        if (ComponentsChanged != null)
                        {
                            ComponentEventArgs ea = new ComponentEventArgs();
                            ea.Owner = Material;
                            ea.Component = newMat;
                            ea.Mode = NodeUpdateModes.Inserted;
                            ComponentsChanged(this, ea);
                        }
                    }
                    else
                    {
                        MessageBox.Show("Entry '" + newMat.Name + "' already exists!", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }

            CheckButtons();
        }

        /// <summary>
        /// Inserts a new item.
        /// </summary>
        /// <param name="mat">Das Stoffobjekt.</param>                
        private int InsertComponent(IEntry mat)
        {
            Components.Add(mat, 0);
            return DataGridView.Rows.Add();
        }


        #endregion

        #region Remove

        /// <summary>
        /// Remove the item.
        /// </summary>		
        private void RemoveItemButton_Click(object sender, EventArgs e)
        {
            // Any open cell edit is committed first, so a pending quantity is pushed before the
            // row is removed.
            EndEdit();
            Remove();
        }

        /// <summary>
        /// Works on the first selected row only, checks that its index is inside the collection,
        /// and removes it only after the user confirms. Afterwards the first remaining row is
        /// selected.
        /// </summary>
        protected virtual void Remove()
        {
            if (DataGridView.SelectedRows.Count > 0)
            {
                int index = DataGridView.SelectedRows[0].Index;
                if (index >= 0 && index < Components.Count)
                {
                    IEntry mat = Components[index].ReferenceObject as IEntry;
                    if (MessageBox.Show("Remove entry '" + mat.Name + "'?", "Confirmation", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                    {
                        RemoveComponent(mat, index);

                        if (ComponentsChanged != null)
                        {
                            ComponentEventArgs ea = new ComponentEventArgs();
                            ea.Owner = Material;
                            ea.Component = mat;
                            ea.Mode = NodeUpdateModes.Removed;
                            ComponentsChanged(this, ea);
                        }

                        if (DataGridView.Rows.Count > 0)
                        {
                            DataGridView.Rows[0].Selected = true;
                        }
                    }
                }
            }

            CheckButtons();
        }

        /// <summary>
        /// Remove the item.
        /// </summary>
        /// <param name="mat">Das Material.</param>
        private void RemoveComponent(IEntry mat, int rowIndex)
        {
            Components.Remove(mat.Id.Guid);
            DataGridView.Rows.RemoveAt(rowIndex);

        }

        #endregion

        #region Copy

        /// <summary>
        /// Beendet die Edierung.
        /// </summary>		
        public void EndEdit()
        {
            DataGridView.EndEdit();
        }

        #endregion

        #region Creation of MRU menu entries for material ...

        /// <summary>
        /// Fire, when the Button Material is clicked. Creates a Mru menu.
        /// </summary>
        private void InsertItemButton_DropDownOpening(object sender, EventArgs e)
        {
            // The menu is rebuilt on every opening, so it always reflects the current MRU entries.
            InsertItemButton.DropDown.Tag = InsertItemButton;
            HelperFunctions.CreateMruMenu(ExtensionType.Material,
              Materials.MruEntries, InsertItemButton.DropDownItems,
              imageList1, 2,
              new EventHandler(InsertMaterialClick),
              new EventHandler(SearchMaterialClick), false, 2);
        }

        /// <summary>
        /// Setzt nach dem Click in der Liste des Menues Material ein neues Material
        /// </summary>	
        private void SearchMaterialClick(object sender, EventArgs e)
        {
            Insert(null);
        }

        /// <summary>
        /// Setzt nach dem Click in der Liste des Menues Material ein neues Material
        /// </summary>		
        private void InsertMaterialClick(object sender, EventArgs e)
        {
            if (sender != null && sender is ToolStripMenuItem)
            {
                ToolStripMenuItem mi = sender as ToolStripMenuItem;
                if (mi.Tag != null && mi.Tag is IEntry)
                {
                    IEntry mat = Materials[(mi.Tag as IEntry).Id];
                    if (mat != null)
                    {
                        Materials.MruEntries.Add(mat);
                        Insert(mat);
                    }
                }
            }
        }

        #endregion

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the toolbar and the grid. The grid has four columns: the hidden ItemType, Item,
        /// Quantity and ItemUnit. Quantity is the only column not marked read only, and it is shown
        /// with four decimals. Column objects are matched through dgs rather than fixed indices.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DefaultComponentsPanel));
            System.Windows.Forms.DataGridViewCellStyle quantityCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.InsertItemButton = new System.Windows.Forms.ToolStripDropDownButton();
            this.RemoveItemButton = new System.Windows.Forms.ToolStripButton();
            this.DataGridView = new System.Windows.Forms.DataGridView();
            this.ItemType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Item = new MaterialColumn();
            this.Quantity = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ItemUnit = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.InsertItemButton,
            this.RemoveItemButton});
            this.toolStrip1.Location = new System.Drawing.Point(0, 261);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(496, 25);
            this.toolStrip1.TabIndex = 2;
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
            this.ItemType,
            this.Item,
            this.Quantity,
            this.ItemUnit});
            this.DataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DataGridView.Location = new System.Drawing.Point(0, 0);
            this.DataGridView.MultiSelect = false;
            this.DataGridView.Name = "DataGridView";
            this.DataGridView.RowHeadersVisible = false;
            this.DataGridView.Size = new System.Drawing.Size(496, 261);
            this.DataGridView.TabIndex = 3;
            this.DataGridView.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.DataGridView_ValueNeeded);
            this.DataGridView.CellValuePushed += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.DataGridView_ValuePushed);
            // 
            // ItemType
            // 
            this.ItemType.HeaderText = "ItemType";
            this.ItemType.Name = "ItemType";
            this.ItemType.ReadOnly = true;
            this.ItemType.Visible = false;
            // 
            // Item
            // 
            this.Item.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Item.ColumnIndexLeft = 0;
            this.Item.ColumnIndexRight = 0;
            this.Item.FillWeight = 200F;
            this.Item.HeaderText = "Component";
            this.Item.ImageListLeft = null;
            this.Item.ImageListRight = null;
            this.Item.Name = "Item";
            this.Item.ReadOnly = true;
            this.Item.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // Quantity
            // 
            quantityCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            quantityCellStyle.Format = "N4";
            quantityCellStyle.NullValue = null;
            this.Quantity.DefaultCellStyle = quantityCellStyle;
            this.Quantity.FillWeight = 120F;
            this.Quantity.HeaderText = "Quantity Per Unit";
            this.Quantity.Name = "Quantity";
            this.Quantity.Width = 120;
            // 
            // ItemUnit
            // 
            this.ItemUnit.HeaderText = "Unit";
            this.ItemUnit.Name = "ItemUnit";
            this.ItemUnit.ReadOnly = true;
            this.ItemUnit.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.ItemUnit.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.ItemUnit.Width = 60;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "A_Unknown.png");
            this.imageList1.Images.SetKeyName(1, "A_Unknown.png");
            this.imageList1.Images.SetKeyName(2, "A_Neutral.png");
            this.imageList1.Images.SetKeyName(3, "A_Good.png");
            this.imageList1.Images.SetKeyName(4, "A_Bad.png");
            // 
            // DefaultComponentsPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.DataGridView);
            this.Controls.Add(this.toolStrip1);
            this.Name = "DefaultComponentsPanel";
            this.Size = new System.Drawing.Size(496, 286);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DataGridView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }

    /// <summary>
    /// Describes one change to a material's components: the owning material, the component
    /// concerned, and whether it was inserted, removed or had its value changed.
    /// </summary>
    public class ComponentEventArgs : EventArgs
    {
        #region Properties

        public IEntry Owner { get; set; }
        public IEntry Component { get; set; }
        public NodeUpdateModes Mode { get; set; }
        /// <summary>
        /// Set only for value changes; inserted and removed notifications leave it at 0.
        /// </summary>
        public double Value { get; set; }

        #endregion

        public ComponentEventArgs()
        {
            Owner = null;
            Component = null;
            // Mode defaults to Inserted, so removal and value-change raisers must set it
            // explicitly.
            Mode = NodeUpdateModes.Inserted;
            Value = 0;
        }
    }
}
