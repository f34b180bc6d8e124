/*
 * Shows and edits the stock references of a process specification in a virtual-mode grid. Each row
 * is tagged with a StockReferenceItemModel from specification.DataSet.StockReferences, while the
 * item's storage assignment lives separately in specification.Interface.ItemPlaces, keyed by the
 * item's id. Init must run first: it creates the grid helper, stores the specification and
 * storages, fills the Node drop-down and builds the rows. The grid holds no cell values of its
 * own; it pulls each cell through ValueNeeded and writes edits back through ValuePushed. The
 * toolbar inserts an item through an MRU menu or a search dialog, removes the selected item after
 * confirmation, and UpdateErrorState feeds per-id errors into the error column.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;



using Vellalia.eSankey.Calculation.DomainModel.Entries;
using Vellalia.eSankey.Calculation.DomainModel.Nets;
using Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications;
using Vellalia.eSankey.Calculation.DomainModel.Processes;
using Vellalia.eSankey.Calculation.DomainModel.Properties;
using Vellalia.eSankey.Calculation.Engine.Engine;
using Vellalia.eSankey.Calculation.UI.Entries;
using Vellalia.eSankey.Calculation.UI.ProcessSpecification;



namespace Vellalia.eSankey.Calculation.UI.Dialogs
{
    public class DefaultStockReferencesPanel : UserControl, ISpecificationPanel
    {



        /// <summary>
        /// Shown in the Node column when an item has no place or its place is not among Places. It
        /// is also the last entry of the Node drop-down, and when the user picks it, ValuePushed
        /// turns it into the first storage.
        /// </summary>
        public const string NotAssignedPlace = "Not Assigned";

        /// <summary>
        /// Fixed identifier returned through GUID; it is static and public, so every instance
        /// reports the same value.
        /// </summary>
        public static Guid guid = Guid.Parse("F543C0EF-DEF2-4FB5-8DF1-605BEB1F7D07");

        #region ISpecificationPanel Members

        bool ISpecificationPanel.Visible
        {
            get { return Visible; }
            set { Visible = value; }
        }

        public Guid GUID
        {
            get { return guid; }
        }

        #endregion

        private ToolStrip toolStrip1;
        internal ToolStripDropDownButton InsertItemButton;
        internal ToolStripButton RemoveItemButton;
        private ImageList imageList3;
        private IContainer components;
        internal DataGridView DataGridView;
        private ImageList imageListErrorImages;
        private DataGridViewImageColumn ErrorColumn;
        private DataGridViewComboBoxColumn NodeColumn;
        private DataGridViewTextBoxColumn VariableColumn;
        private DataGridViewTextBoxColumn TypeColumn;
        private MaterialColumn EntryColumn;
        private DataGridViewTextBoxColumn UnitColumn;
        private DataGridViewTextBoxColumn ReadOnlyColumn;

        /// <summary>
        /// Wraps the collection passed to Init; indexed by EntryId to resolve names, units, types
        /// and read-only flags, and carries the MRU list used by the Insert menu.
        /// </summary>
        public EntryCollectionWithMruEx Entries { get; private set; }
        public PropertyCollection Properties { get; private set; }

        public ProcessModel Node { get; private set; }
        public IEnumerable<StorageModel> Places { get; private set; }
        public EventHandler Changed { get; set; }
        public int Index { get; private set; }


        /// <summary>
        /// Read only in Init, where it is handed to EntryColumn as its left image list, so it must
        /// be set before Init is called.
        /// </summary>
        public ImageList EntryImageList { get; set; }
        /// <summary>
        /// Compared in ValueNeeded: at Nothing + 1 or below, the Type column reports 0 for every
        /// row; also passed to the MRU menu builder.
        /// </summary>
        public ExtensionType Capabilities { get; set; }

        /// <summary>
        /// Created in Init; resolves column objects to their indices, so the cell handlers cannot
        /// run before Init.
        /// </summary>
        protected DataGridSupport dgs;
        /// <summary>
        /// Prefix for generated ids; MakeUnique treats it as the default and numbers it, giving
        /// ST00, ST01 and so on.
        /// </summary>
        protected string defaultPrefix = "ST";
        protected ProcessSpecificationModel specification;
        /// <summary>
        /// The specification's own dictionary keyed by item id, so adding or removing here changes
        /// the specification directly.
        /// </summary>
        private Dictionary<string, StockReferenceItemModel> items { get { return specification.DataSet.StockReferences; } }

        private string title = "References to Stocks";
        public string Title
        {
            // An empty title falls back to the control's Name; because the setter trims, a title
            // of only blanks also falls back.
            get { return (title.Length < 1) ? Name : title; }
            set { title = value.Trim(); }
        }

        public bool Disabled
        {
            // True for every specification type except LevelEqn.
            get { return specification.DataSet.ProcessSpecificationType != ProcessSpecificationType.LevelEqn; }
        }

        /// <summary>
        /// Errors for this panel's items keyed by upper-cased item id; refilled by UpdateErrorState
        /// and read by the Error column.
        /// </summary>
        private Dictionary<string, ICalculationError> myErrors = new Dictionary<string, ICalculationError>();


        public DefaultStockReferencesPanel()
        {
            InitializeComponent();
            Capabilities = ExtensionType.Nothing;
        }

        /// <summary>
        /// Must be called before the panel is used. UpdatePlaces runs on the stock references
        /// before anything reads ItemPlaces, and the validation messages go into a local
        /// collection. The Node drop-down gets one entry per storage name plus NotAssignedPlace
        /// last, because a combo cell's value has to be one of its items.
        /// </summary>
        public void Init(IEntryCollectionWithMru entryCollection,
                         PropertyCollection properties,
                         ProcessModel aNode,
                         ProcessSpecificationModel aSpecification,
                         IEnumerable<ArrowModel> incomingArrows,
                         IEnumerable<ArrowModel> outgoingArrows,
                         int index,
                         IEnumerable<StorageModel> storages)
        {
            Index = index;
            dgs = new DataGridSupport(DataGridView);
            // In virtual mode the grid asks ValueNeeded for every cell and reports edits through
            // ValuePushed instead of storing values.
            DataGridView.VirtualMode = true;
            DataGridView.ReadOnly = false;
            DataGridView.AllowUserToAddRows = false;
            DataGridView.AllowUserToDeleteRows = false;
            // EntryColumn is given two image lists and the indices of the Type and RO columns,
            // whose cells ValueNeeded fills with small integers.
            EntryColumn.ImageListLeft = EntryImageList;
            EntryColumn.ColumnIndexLeft = dgs.IndexOfColumn(TypeColumn);
            EntryColumn.ImageListRight = imageList3;
            EntryColumn.ColumnIndexRight = dgs.IndexOfColumn(ReadOnlyColumn);

            Entries = new EntryCollectionWithMruEx(entryCollection);
            Properties = properties;

            Node = aNode;
            specification = aSpecification;
            Places = storages;

            specification.Interface.UpdatePlaces(specification.DataSet.StockReferences);

            var messages = new ValidationMessageCollection();
            ModelValidation.CheckStockReferences(storages.Select(p => p.Id), specification, messages);

            NodeColumn.Items.Clear();
            foreach (var place in Places)
            {
                NodeColumn.Items.Add(place.Name);
            }
            NodeColumn.Items.Add(NotAssignedPlace);

            if (specification != null && items != null)
            {
                CreateRows();
            }
            CheckButtons();
        }

        /// <summary>
        /// Only varErrors is consulted. Each item whose upper-cased id is a key gets its error
        /// stored in myErrors, and level becomes the highest ErrorLevel seen, so errors at Info and
        /// Error on two items give Error. With null varErrors or no match, level stays default and
        /// the Error column is hidden.
        /// </summary>
        public void UpdateErrorState(Dictionary<string, ICalculationError> varErrors, Dictionary<int, ICalculationError> functionErrors, out ErrorLevel level)
        {
            level = default(ErrorLevel);
            myErrors.Clear();
            if (varErrors != null)
            {
                foreach (var item in items.Values)
                {
                    var id = item.Id.ToUpper();
                    if (varErrors.ContainsKey(id))
                    {
                        var error = varErrors[id];
                        if (error.ErrorLevel > level)
                        {
                            level = error.ErrorLevel;
                        }
                        myErrors[id] = error;
                    }
                }
            }
            ErrorColumn.Visible = myErrors.Count > 0;
        }

        /// <summary>
        /// Linear search over Places by Id; a null result is treated by callers as an unassigned
        /// place.
        /// </summary>
        private StorageModel FindPlace(ProcessId aPlaceGUID)
        {
            StorageModel result = null;
            foreach (var p in Places)
            {
                if (p.Id == aPlaceGUID)
                {
                    result = p;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Insert needs at least one storage to assign a new item to, and Remove needs at least one
        /// item; called after every insert and remove.
        /// </summary>
        protected void CheckButtons()
        {
            InsertItemButton.Enabled = Places.Any();
            RemoveItemButton.Enabled = items.Count > 0;
        }

        /// <summary>
        /// Each row is tagged with one item in the dictionary's enumeration order. For three items,
        /// Add makes row 0, AddCopies(0, 2) makes rows 1 and 2, and then tags 0 to 2 are set.
        /// Remove relies on row indices staying below items.Count.
        /// </summary>
        protected virtual void CreateRows()
        {
            DataGridView.Rows.Clear();
            if (items.Count > 0)
            {
                DataGridView.Rows.Add();
                if (items.Count > 1)
                {
                    DataGridView.Rows.AddCopies(0, items.Count - 1);
                }
                int idx = 0;
                foreach (var item in items.Values)
                {
                    DataGridView.Rows[idx].Tag = item;
                    idx++;
                }
            }
        }

        /// <summary>
        /// Pads to at least two digits: 5 gives "05", 12 gives "12", 100 gives "100".
        /// </summary>
        private string IntToIdx(int idx)
        {
            var result = idx.ToString();
            if (result.Length < 2) { result = "0" + result; }
            return result;
        }

        /// <summary>
        /// Builds an id that ExistsID does not report as taken. The caller's own id is passed
        /// through as notGuid so that renaming an item does not count it as a clash with itself.
        /// A prefix other than the default is tried bare first; if it is taken, "01", "02" and so
        /// on are appended. The default prefix "ST" is numbered from "ST00" on.
        /// </summary>
        protected string MakeUnique(string aPrefix, string notGuid)
        {
            bool isDefaultIdentifier;
            // The out flag alone decides whether the result is numbered from 00 at once or is
            // first tried bare.
            var result = Helpers.CreateValidIdentifier(aPrefix, defaultPrefix, out isDefaultIdentifier);
            var baseId = result;
            var idx = 0;

            // Example: with ST00 taken and ST01 free, the loop runs once and returns ST01.
            if (isDefaultIdentifier) { result = baseId + IntToIdx(idx); }
            while (specification.DataSet.ExistsID(result, notGuid))
            {
                idx++;
                result = baseId + IntToIdx(idx);
            }

            return result;
        }

        /// <summary>
        /// Goes straight to the search-dialog insert only when the drop-down holds no menu items;
        /// otherwise the drop-down's items handle insertion.
        /// </summary>
        private void InsertItemButton_Click(object sender, EventArgs e)
        {
            if (InsertItemButton.DropDownItems.Count < 1)
            {
                InsertItemButton.Visible = false;
                InsertItemButton.Visible = true;
                Insert(null);
            }
        }

        /// <summary>
        /// Lists every entry the filter accepts in a DialogSearchEntry seeded with the MRU entries,
        /// and returns the chosen entry, or null when the dialog does not end with OK.
        /// </summary>
        public IEntry SearchMaterialDialog(MaterialFilter filter)
        {
            IEntry result = null;

            var searchDialog = new DialogSearchEntry(Entries.MruEntries);
            searchDialog.ListView.Items.Clear();

            for (var idx = 0; idx < Entries.Count; idx++)
            {
                var material = Entries[idx];
                if (filter.ValidMaterial(material))
                {
                    var materialItem = new MaterialListViewItem();
                    materialItem.Material = material;
                    searchDialog.ListView.Items.Add(materialItem);
                }
            }

            if (searchDialog.ShowDialog() == DialogResult.OK)
            {
                result = searchDialog.SelectedMaterial;
            }

            return result;
        }

        /// <summary>
        /// EndEdit first commits any open cell edit through ValuePushed, before the item dictionary
        /// and the rows change.
        /// </summary>
        private void Insert(IEntry defaultMaterial)
        {
            EndEdit();
            InsertEntry(defaultMaterial);
        }

        /// <summary>
        /// A null defaultEntry opens the search dialog with a new MaterialFilter; a cancelled
        /// search inserts nothing. An insert happens only when the chosen place resolves to a
        /// storage in Places.
        /// </summary>
        private void InsertEntry(IEntry defaultEntry)
        {
            if (Entries != null && Places.Any())
            {
                var newEntry = defaultEntry;
                if (defaultEntry == null)
                {
                    var filter = new MaterialFilter();
                    newEntry = SearchMaterialDialog(filter);
                }
                if (newEntry != null)
                {
                    ProcessId place = null;
                    // The new item takes the place of the selected row's item; with no selection
                    // it goes to the first storage.
                    if (DataGridView.SelectedRows.Count > 0)
                    {
                        var currentRow = DataGridView.Rows[DataGridView.SelectedRows[0].Index];
                        if (currentRow != null && currentRow.Tag != null)
                        {
                            if (currentRow.Tag is StockReferenceItemModel)
                            {
                                var itemModel = currentRow.Tag as StockReferenceItemModel;
                                if (!specification.Interface.ItemPlaces.TryGetValue(itemModel.Id, out place))
                                {
                                    place = null;
                                }
                            }
                        }
                    }
                    else if (Places.Any())
                    {
                        place = Places.First().Id;
                    }

                    // Id des Orts überprüfen (er muss gesetzt sein, damit der Stoff zugeordnet werden kann
                    if (FindPlace(place) != null)
                    {
                        // notGuid is null because the new item has no id of its own to exclude
                        // yet. The item starts at 0.0, and its place is stored in ItemPlaces under
                        // the same id so that ValueNeeded can show it.
                        var item = new StockReferenceItemModel(MakeUnique(defaultPrefix, null), 0.0, newEntry.Id);

                        items.Add(item.Id, item);                        
                        specification.Interface.ItemPlaces[item.Id] = place;                        

                        var idx = DataGridView.Rows.Add();
                        var row = DataGridView.Rows[idx];
                        row.Tag = item;
                        // Selecting the new row and making its Variable cell current lets the user
                        // rename the generated id at once.
                        row.Selected = true;
                        DataGridView.CurrentCell = row.Cells[dgs.IndexOfColumn(VariableColumn)];
                    }
                }
            }
            else if (!Places.Any())
            {
                // Reached only when there are no storages; a null Entries while storages exist
                // does nothing.
                MessageBox.Show("No storages specified in the diagram!", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            CheckButtons();
        }

        /// <summary>
        /// Returns the first item that references entryId, or null.
        /// </summary>
        private StockReferenceItemModel Find(EntryId entryId)
        {
            StockReferenceItemModel result = null;
            foreach (var item in items.Values)
            {
                if (item.EntryId == entryId)
                {
                    result = item; 
                    break;
                }
            }
            return result;
        }

        private void RemoveItemButton_Click(object sender, EventArgs e)
        {
            EndEdit();
            Remove();
        }

        /// <summary>
        /// Removes the item behind the selected row once the user confirms with OK. The index must
        /// be below items.Count and the entry must resolve in Entries, because its name goes into
        /// the question; otherwise nothing changes. After removal the first remaining row is
        /// selected.
        /// </summary>
        protected virtual void Remove()
        {
            if (DataGridView.SelectedRows.Count > 0)
            {
                var idx = DataGridView.SelectedRows[0].Index;
                if (idx >= 0 && idx < items.Count)
                {
                    StockReferenceItemModel item = null;
                    var row = DataGridView.Rows[idx];
                    if (row.Tag != null)
                    {
                        if (row.Tag is StockReferenceItemModel)
                        {
                            item = row.Tag as StockReferenceItemModel;
                            var entry = Entries[item.EntryId];
                            if (entry != null)
                            {
                                if (MessageBox.Show("Remove entry '" + entry.Name + "'?", "Confirmation",
                                    MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                                {
                                    items.Remove(item.Id);                                    
                                    DataGridView.Rows.RemoveAt(idx);
                                    if (DataGridView.Rows.Count > 0)
                                    {
                                        DataGridView.Rows[0].Selected = true;
                                    }
                                }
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


        private void InsertItemButton_DropDownOpening(object sender, EventArgs e)
        {
            InsertItemButton.DropDown.Tag = InsertItemButton;
            // CreateMruMenu runs each time the drop-down opens; MRU items call InsertMaterialClick
            // and the search item calls SearchMaterialClick.
            HelperFunctions.CreateMruMenu(Capabilities, Entries.MruEntries, InsertItemButton.DropDownItems, 
                EntryImageList, 1, InsertMaterialClick, SearchMaterialClick, 
                false, 1);
        }

        private void SearchMaterialClick(object sender, EventArgs e)
        {
            Insert(null);
        }

        /// <summary>
        /// Handles an MRU menu item whose Tag is an MruEntry: the entry is resolved by id, added to
        /// the MRU list and inserted without the search dialog. An id that no longer resolves does
        /// nothing.
        /// </summary>
        private void InsertMaterialClick(object sender, EventArgs e)
        {
            if (sender != null && sender is ToolStripMenuItem)
            {
                var item = sender as ToolStripMenuItem;
                if (item.Tag != null && item.Tag is MruEntry)
                {
                    var material = Entries[(item.Tag as MruEntry).Id];
                    if (material != null)
                    {
                        Entries.MruEntries.Add(material);
                        Insert(material);
                    }
                }
            }
        }

        public void OnChanged(object sender, EventArgs e)
        {
        }

        private void DataGridView_ValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            ValueNeeded(e);
        }

        /// <summary>
        /// Called for every cell shown. Each column branch returns on its own; unknown columns and
        /// rows without an item tag get an empty string, and rows out of range get null.
        /// </summary>
        protected void ValueNeeded(DataGridViewCellValueEventArgs e)
        {
            if (e.RowIndex < 0 | e.RowIndex >= DataGridView.Rows.Count)
            {
                e.Value = null;
                return;
            }

            StockReferenceItemModel item = null;
            var row = DataGridView.Rows[e.RowIndex];
            if (row.Tag != null)
            {
                if (row.Tag is StockReferenceItemModel)
                {
                    item = row.Tag as StockReferenceItemModel;

                    // Both an id missing from ItemPlaces and a place no longer among Places show
                    // NotAssignedPlace.
                    if (e.ColumnIndex == dgs.IndexOfColumn(NodeColumn))
                    {
                        ProcessId place;
                        if (specification.Interface.ItemPlaces.TryGetValue(item.Id, out place))
                        {
                            var storage = FindPlace(place);
                            if (storage != null)
                            {
                                e.Value = storage.Name;
                                return;
                            }
                            else
                            {
                                e.Value = NotAssignedPlace;
                                return;
                            }
                        }
                        else
                        {
                            e.Value = NotAssignedPlace;
                            return;
                        }
                    }
                    else if (e.ColumnIndex == dgs.IndexOfColumn(ErrorColumn))
                    {
                        var id = item.Id.ToUpper();
                        if (myErrors.ContainsKey(id))
                        {
                            var error = myErrors[id];
                            // The numeric ErrorLevel indexes imageListErrorImages, whose keys run
                            // Empty, Info, Warning, Error from 0 to 3; the message becomes the
                            // cell's tooltip.
                            e.Value = imageListErrorImages.Images[(int) error.ErrorLevel];
                            DataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].ToolTipText = error.Message;
                            return;
                        }
                        else
                        {
                            e.Value = imageListErrorImages.Images[0]; // empty image
                            DataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].ToolTipText = string.Empty;
                            return;
                        }
                    }
                    else if (e.ColumnIndex == dgs.IndexOfColumn(VariableColumn))
                    {
                        e.Value = item.Id;
                        return;
                    }
                    else if (e.ColumnIndex == dgs.IndexOfColumn(TypeColumn))
                    {
                        var entry = Entries[item.EntryId];
                        if (entry != null)
                        {
                            // At Nothing + 1 or below every row reports 0; otherwise the value is
                            // 1 plus the entry type, which leaves 0 for a missing entry. For
                            // example, an entry type of value 2 gives 3.
                            if (Capabilities <= ExtensionType.Nothing + 1)
                            {
                                e.Value = 0;
                                return;

                            }
                            e.Value = 1 + (int)entry.EntryType;
                            return;
                        }
                        e.Value = 0;
                        return;
                    }
                    else if (e.ColumnIndex == dgs.IndexOfColumn(EntryColumn))
                    {
                        var entry = Entries[item.EntryId];
                        if (entry != null)
                        {
                            e.Value = entry.Name;
                            return;
                        }
                        // An entry missing from Entries shows its raw id instead of a name.
                        e.Value = item.EntryId.ToString();
                        return;
                    }
                    else if (e.ColumnIndex == dgs.IndexOfColumn(UnitColumn))
                    {
                        var entry = Entries[item.EntryId];
                        if (entry != null)
                        {
                            e.Value = entry.UnitName;
                            return;
                        }
                        e.Value = string.Empty;
                        return;
                    }
                    else if (e.ColumnIndex == dgs.IndexOfColumn(ReadOnlyColumn))
                    {
                        // Only 0 or 1 is produced, matching the Empty and Locked keys of
                        // imageList3, which Init hands to EntryColumn as its right list.
                        var value = 0;
                        var entry = Entries[item.EntryId];
                        if (entry != null)
                        {
                            if (entry.ReadOnly)
                            {
                                value = 1;
                            }
                        }
                        e.Value = value;
                        return;
                    }
                    e.Value = string.Empty;
                    return;
                }
            }
            e.Value = string.Empty;
        }

        private void DataGridView_ValuePushed(object sender, DataGridViewCellValueEventArgs e)
        {
            ValuePushed(e);
        }

        /// <summary>
        /// Writes an edited cell back: the Node column updates ItemPlaces and the Variable column
        /// renames the item; other columns are not handled.
        /// </summary>
        protected void ValuePushed(DataGridViewCellValueEventArgs e)
        {
            if (e.RowIndex < 0 | e.RowIndex >= DataGridView.Rows.Count)
            {
                return;
            }

            StockReferenceItemModel item = null;
            var row = DataGridView.Rows[e.RowIndex];
            if (row.Tag != null)
            {
                if (row.Tag is StockReferenceItemModel)
                {
                    item = row.Tag as StockReferenceItemModel;
                    if (e.ColumnIndex == dgs.IndexOfColumn(NodeColumn))
                    {
                        ProcessId place = null;
                        if (e.Value != null && item != null)
                        {
                            var stringValue = e.Value.ToString();
                            // Picking NotAssignedPlace does not clear the assignment; it assigns
                            // the first storage instead.
                            if (stringValue == NotAssignedPlace && Places.Any())
                            {
                                stringValue = Places.First().Name;
                            }
                            StorageModel storage = null;
                            // Storages are matched by name, so with duplicate names the first one
                            // wins.
                            foreach (var p in Places)
                            {
                                if (p.Name == stringValue)
                                {
                                    storage = p;
                                    break;
                                }
                            }
                            if (storage != null)
                            {                                                                
                                if (!specification.Interface.ItemPlaces.TryGetValue(item.Id, out place))
                                {
                                    place = null;
                                }
                                // Only ItemPlaces changes; the item itself holds no place.
                                specification.Interface.ItemPlaces[item.Id] = storage.Id;
                                return;
                            }
                            else
                            {
                                // A name that matches no storage leaves ItemPlaces unchanged.
                                e.Value = NotAssignedPlace;
                                return;
                            }
                        }
                        else
                        {
                            e.Value = NotAssignedPlace;
                            return;
                        }
                    }
                    else if (e.ColumnIndex == dgs.IndexOfColumn(VariableColumn))
                    {
                        if (e.Value == null || !(e.Value is string))
                        {
                            // A null or non-string value is treated as empty input, so it gets a
                            // fresh generated id.
                            e.Value = string.Empty;
                        }
                        var current = item.Id;
                        string newValue;
                        var val = (string)e.Value;

                        val = val.Trim();
                        // Example: "  ST05 " becomes ST05, while blanks alone yield a generated
                        // id, with the item's own id excluded from the clash check.
                        if (val.Length < 1) { newValue = MakeUnique(defaultPrefix, item.Id); }
                        else { newValue = val; }

                        ProcessId place;
                        // The rename happens only when the old id is still a key, the new id is
                        // not yet a key of items and the item has a place; otherwise the typed
                        // value is dropped and the old id stays. Typing the current id therefore
                        // changes nothing. Only the keys of items are checked, since a typed value
                        // does not go through MakeUnique.
                        if (items.ContainsKey(current) && !items.ContainsKey(newValue) && specification.Interface.ItemPlaces.TryGetValue(item.Id, out place))                        
                        {
                            item.Id = newValue;                            
                            // Both dictionaries are rekeyed with the id read back from the item,
                            // so the keys match item.Id, and the place moves from the old key to
                            // the new one.
                            newValue = item.Id;
                            items.Remove(current);                            
                            items[newValue] = item;
                            specification.Interface.ItemPlaces.Remove(current);
                            specification.Interface.ItemPlaces[newValue] = place;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the toolbar, grid and image lists. The grid's CellValueNeeded and CellValuePushed
        /// events drive virtual mode. TypeColumn and ReadOnlyColumn are hidden and only feed
        /// EntryColumn, and the key order of both image lists matches the indices that ValueNeeded
        /// produces.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            var resources = new ComponentResourceManager(typeof(DefaultStockReferencesPanel));
            this.toolStrip1 = new ToolStrip();
            this.InsertItemButton = new ToolStripDropDownButton();
            this.RemoveItemButton = new ToolStripButton();
            this.imageList3 = new ImageList(this.components);
            this.DataGridView = new DataGridView();
            this.ErrorColumn = new DataGridViewImageColumn();
            this.NodeColumn = new DataGridViewComboBoxColumn();
            this.VariableColumn = new DataGridViewTextBoxColumn();
            this.TypeColumn = new DataGridViewTextBoxColumn();
            this.EntryColumn = new MaterialColumn();
            this.UnitColumn = new DataGridViewTextBoxColumn();
            this.ReadOnlyColumn = new DataGridViewTextBoxColumn();
            this.imageListErrorImages = new ImageList(this.components);
            this.toolStrip1.SuspendLayout();
            ((ISupportInitialize)this.DataGridView).BeginInit();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.Dock = DockStyle.Bottom;
            this.toolStrip1.Items.AddRange(new ToolStripItem[] { this.InsertItemButton, this.RemoveItemButton });
            this.toolStrip1.Location = new Point(0, 241);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new Size(887, 25);
            this.toolStrip1.TabIndex = 2;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // InsertItemButton
            // 
            this.InsertItemButton.Image = (Image)resources.GetObject("InsertItemButton.Image");
            this.InsertItemButton.ImageTransparentColor = Color.Magenta;
            this.InsertItemButton.Name = "InsertItemButton";
            this.InsertItemButton.Size = new Size(65, 22);
            this.InsertItemButton.Text = "Insert";
            this.InsertItemButton.DropDownOpening += new EventHandler(this.InsertItemButton_DropDownOpening);
            this.InsertItemButton.Click += new EventHandler(this.InsertItemButton_Click);
            // 
            // RemoveItemButton
            // 
            this.RemoveItemButton.Image = (Image)resources.GetObject("RemoveItemButton.Image");
            this.RemoveItemButton.ImageTransparentColor = Color.Magenta;
            this.RemoveItemButton.Name = "RemoveItemButton";
            this.RemoveItemButton.Size = new Size(70, 22);
            this.RemoveItemButton.Text = "Remove";
            this.RemoveItemButton.Click += new EventHandler(this.RemoveItemButton_Click);
            // 
            // imageList3
            // 
            this.imageList3.ImageStream = (ImageListStreamer)resources.GetObject("imageList3.ImageStream");
            this.imageList3.TransparentColor = Color.Transparent;
            this.imageList3.Images.SetKeyName(0, "Empty.png");
            this.imageList3.Images.SetKeyName(1, "Locked.png");
            // 
            // DataGridView
            // 
            this.DataGridView.AllowUserToAddRows = false;
            this.DataGridView.BorderStyle = BorderStyle.None;
            this.DataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DataGridView.Columns.AddRange(new DataGridViewColumn[] {
                this.ErrorColumn,
                this.NodeColumn,
                this.VariableColumn,
                this.TypeColumn,
                this.EntryColumn,
                this.UnitColumn,
                this.ReadOnlyColumn });
            this.DataGridView.Dock = DockStyle.Fill;
            this.DataGridView.EditMode = DataGridViewEditMode.EditOnEnter;
            this.DataGridView.Location = new Point(0, 0);
            this.DataGridView.MultiSelect = false;
            this.DataGridView.Name = "DataGridView";
            this.DataGridView.RowHeadersVisible = false;
            this.DataGridView.Size = new Size(887, 241);
            this.DataGridView.TabIndex = 3;
            this.DataGridView.CellValueNeeded += new DataGridViewCellValueEventHandler(this.DataGridView_ValueNeeded);
            this.DataGridView.CellValuePushed += new DataGridViewCellValueEventHandler(this.DataGridView_ValuePushed);
            // 
            // ErrorColumn
            // 
            this.ErrorColumn.HeaderText = "E";
            this.ErrorColumn.Name = "ErrorColumn";
            this.ErrorColumn.ReadOnly = true;
            this.ErrorColumn.Resizable = DataGridViewTriState.False;
            this.ErrorColumn.SortMode = DataGridViewColumnSortMode.Automatic;
            this.ErrorColumn.Width = 20;
            // 
            // NodeColumn
            // 
            this.NodeColumn.DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox;
            this.NodeColumn.FlatStyle = FlatStyle.Popup;
            this.NodeColumn.HeaderText = "Node";
            this.NodeColumn.Name = "NodeColumn";
            this.NodeColumn.Width = 200;
            // 
            // VariableColumn
            // 
            this.VariableColumn.HeaderText = "Variable";
            this.VariableColumn.Name = "VariableColumn";
            // 
            // TypeColumn
            // 
            this.TypeColumn.HeaderText = "Type";
            this.TypeColumn.Name = "TypeColumn";
            this.TypeColumn.ReadOnly = true;
            this.TypeColumn.Visible = false;
            // 
            // EntryColumn
            // 
            this.EntryColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.EntryColumn.ColumnIndexLeft = 0;
            this.EntryColumn.ColumnIndexRight = 0;
            this.EntryColumn.FillWeight = 200F;
            this.EntryColumn.HeaderText = "Entry";
            this.EntryColumn.ImageListLeft = null;
            this.EntryColumn.ImageListRight = null;
            this.EntryColumn.Name = "EntryColumn";
            this.EntryColumn.ReadOnly = true;
            this.EntryColumn.Resizable = DataGridViewTriState.True;
            // 
            // UnitColumn
            // 
            this.UnitColumn.HeaderText = "Unit";
            this.UnitColumn.Name = "UnitColumn";
            this.UnitColumn.ReadOnly = true;
            this.UnitColumn.Resizable = DataGridViewTriState.True;
            this.UnitColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.UnitColumn.Width = 60;
            // 
            // ReadOnlyColumn
            // 
            this.ReadOnlyColumn.HeaderText = "RO";
            this.ReadOnlyColumn.Name = "ReadOnlyColumn";
            this.ReadOnlyColumn.Visible = false;
            this.ReadOnlyColumn.Width = 50;
            // 
            // imageListErrorImages
            // 
            this.imageListErrorImages.ImageStream = (ImageListStreamer)resources.GetObject("imageListErrorImages.ImageStream");
            this.imageListErrorImages.TransparentColor = Color.Transparent;
            this.imageListErrorImages.Images.SetKeyName(0, "Empty.png");
            this.imageListErrorImages.Images.SetKeyName(1, "Icon_Info.png");
            this.imageListErrorImages.Images.SetKeyName(2, "Icon_Warning.png");
            this.imageListErrorImages.Images.SetKeyName(3, "Icon_Error.png");
            // 
            // DefaultStockReferencesPanel
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.DataGridView);
            this.Controls.Add(this.toolStrip1);
            this.Name = "DefaultStockReferencesPanel";
            this.Size = new Size(887, 266);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            ((ISupportInitialize)this.DataGridView).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }
}
