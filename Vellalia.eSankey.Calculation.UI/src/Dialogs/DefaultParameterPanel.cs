/*
 * Edits the Parameters dictionary of a ProcessSpecificationModel in place. Init stores the
 * specification and fills one grid row per item, each row's Tag holding its ParameterItemModel.
 * Cell edits, Insert and Remove write straight into that dictionary and then invoke the Changed
 * delegate. Id and value edits are checked, and the cell is rewritten with what the item kept
 * while the grid's CellValueChanged handler is detached. UpdateErrorState matches calculation
 * errors to items by upper-cased id and puts their messages on the rows.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Vellalia.eSankey.Calculation.DomainModel.Nets;
using Vellalia.eSankey.Calculation.DomainModel.Properties;
using Vellalia.eSankey.Calculation.Engine.Engine;
using Vellalia.eSankey.Calculation.UI.Entries;
using Vellalia.eSankey.Calculation.UI.ProcessSpecification;

namespace Vellalia.eSankey.Calculation.UI.Dialogs
{
    /// <summary>
    /// Lists the parameters of a specification (id, name, value, unit, description) for editing;
    /// parameters are inserted with a unique id and removed through the tool strip. An id that is
    /// already taken by another item is refused.
    /// </summary>
    public class DefaultParameterPanel : UserControl, ISpecificationPanel
    {
        public static Guid guid = Guid.Parse("D3F1A9C4-5B2E-4E7A-8C61-2F9D0A7B3E58");

        /// <summary>
        /// Insert builds ids from this, as PAR00, PAR01 and so on.
        /// </summary>
        private const string DefaultPrefix = "PAR";
        private readonly DataGridView m_Grid;
        private readonly ToolStripButton m_InsertButton;
        private readonly ToolStripButton m_RemoveButton;
        /// <summary>
        /// Keyed by upper-cased id and rebuilt on every UpdateErrorState call.
        /// </summary>
        private readonly Dictionary<string, ICalculationError> m_Errors = new Dictionary<string, ICalculationError>();
        /// <summary>
        /// Null until Init; CreateRows, Insert and Remove do nothing without it.
        /// </summary>
        private ProcessSpecificationModel m_Specification;
        private string m_Title = "Parameters";

        public DefaultParameterPanel()
        {
            Name = "DefaultParameterPanel";
            m_Grid = new DataGridView
            {
                Dock = DockStyle.Fill,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                MultiSelect = false,
                Name = "DataGridView"
            };
            m_Grid.Columns.Add("IdColumn", "Variable");
            m_Grid.Columns.Add("NameColumn", "Name");
            m_Grid.Columns.Add("ValueColumn", "Value");
            m_Grid.Columns.Add("UnitColumn", "Unit");
            m_Grid.Columns.Add("DescriptionColumn", "Description");
            m_Grid.CellValueChanged += Grid_CellValueChanged;

            var toolStrip = new ToolStrip { Dock = DockStyle.Top };
            m_InsertButton = new ToolStripButton("Insert", null, (sender, args) => Insert());
            m_RemoveButton = new ToolStripButton("Remove", null, (sender, args) => Remove());
            toolStrip.Items.Add(m_InsertButton);
            toolStrip.Items.Add(m_RemoveButton);

            Controls.Add(m_Grid);
            Controls.Add(toolStrip);
        }

        public Guid GUID { get { return guid; } }

        public int Index { get; private set; }

        /// <summary>
        /// Trimmed on set, so a null value throws; an empty result falls back to Name.
        /// </summary>
        public string Title { get { if (m_Title.Length < 1) return Name; return m_Title; } set { m_Title = value.Trim(); } }

        public bool Disabled { get { return false; } }

        public ImageList EntryImageList { get; set; }

        public ExtensionType Capabilities { get; set; }

        /// <summary>
        /// A plain delegate, not an event; Init clears it, so the host must assign it after Init.
        /// </summary>
        public EventHandler Changed { get; set; }

        /// <summary>
        /// Reads through to the specification's dictionary, so every change here changes the model.
        /// </summary>
        private Dictionary<string, ParameterItemModel> Items => m_Specification.DataSet.Parameters;

        public void Init(IEntryCollectionWithMru entries, PropertyCollection properties, ProcessModel node, ProcessSpecificationModel aSpecification,
            IEnumerable<ArrowModel> incomingArrows, IEnumerable<ArrowModel> outgoingArrows, int index, IEnumerable<StorageModel> storages)
        {
            Index = index;
            Changed = null;
            m_Specification = aSpecification;
            CreateRows();
        }

        public void OnChanged(object sender, EventArgs e)
        {
        }

        public void EndEdit()
        {
            m_Grid.EndEdit();
        }

        /// <summary>
        /// Ids are upper-cased before lookup, so varErrors must use upper-case keys: item "par01"
        /// matches key "PAR01". The result is the highest ErrorLevel found, NoError if none.
        /// </summary>
        public void UpdateErrorState(Dictionary<string, ICalculationError> varErrors, Dictionary<int, ICalculationError> functionErrors, out ErrorLevel errorLevel)
        {
            errorLevel = ErrorLevel.NoError;
            m_Errors.Clear();
            if (varErrors != null && m_Specification != null)
            {
                foreach (var item in Items.Values)
                {
                    if (varErrors.TryGetValue(item.Id.ToUpper(), out var error))
                    {
                        m_Errors[item.Id.ToUpper()] = error;
                        if (error.ErrorLevel > errorLevel)
                        {
                            errorLevel = error.ErrorLevel;
                        }
                    }
                }
            }
            // Runs even when varErrors is null, which clears every row's error text.
            foreach (DataGridViewRow row in m_Grid.Rows)
            {
                var item = row.Tag as ParameterItemModel;
                row.ErrorText = item != null && m_Errors.TryGetValue(item.Id.ToUpper(), out var rowError) ? rowError.Message : string.Empty;
            }
        }

        private void CreateRows()
        {
            m_Grid.Rows.Clear();
            if (m_Specification != null)
            {
                foreach (var item in Items.Values)
                {
                    AddRow(item);
                }
            }
            m_RemoveButton.Enabled = m_Grid.Rows.Count > 0;
        }

        private void AddRow(ParameterItemModel item)
        {
            // Shown in the current culture, the same culture the value column is parsed back with.
            var index = m_Grid.Rows.Add(item.Id, item.Name, item.Value.ToString(CultureInfo.CurrentCulture), item.Unit, item.Description);
            // The Tag is set after Add, so a CellValueChanged raised during Add finds no item and
            // returns.
            m_Grid.Rows[index].Tag = item;
        }

        private void Grid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // A negative RowIndex is the header row; rows without an item are ignored.
            if (e.RowIndex < 0 || !(m_Grid.Rows[e.RowIndex].Tag is ParameterItemModel item))
            {
                return;
            }
            var cell = m_Grid.Rows[e.RowIndex].Cells[e.ColumnIndex];
            var text = Convert.ToString(cell.Value) ?? string.Empty;
            switch (m_Grid.Columns[e.ColumnIndex].Name)
            {
                case "IdColumn":
                    // The new id must be non-empty, unchanged by CreateValidIdentifier, and not
                    // reported by ExistsID, which is given the item's current id; otherwise the
                    // item keeps its old id.
                    var id = text.Trim();
                    if (id.Length > 0 && id == Helpers.CreateValidIdentifier(id) && !m_Specification.DataSet.ExistsID(id, item.Id))
                    {
                        // The dictionary is keyed by id, so the item is removed under its old key
                        // before the id changes and added back under the new one.
                        Items.Remove(item.Id);
                        item.Id = id;
                        Items.Add(item.Id, item);
                    }
                    // Puts the trimmed new id, or the old one when refused, back into the cell.
                    SetWithoutChange(cell, item.Id);
                    break;
                case "NameColumn":
                    item.Name = text;
                    break;
                case "ValueColumn":
                    // Text that does not parse keeps the old value; the cell is rewritten either
                    // way, so "1.50" shows as "1.5" in an invariant-style culture.
                    if (double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out var value))
                    {
                        item.Value = value;
                    }
                    SetWithoutChange(cell, item.Value.ToString(CultureInfo.CurrentCulture));
                    break;
                case "UnitColumn":
                    item.Unit = text;
                    break;
                default:
                    item.Description = text;
                    break;
            }
            // Invoked even when an id or value edit was refused.
            Changed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Shows the value the item kept; set inside the grid's own CellValueChanged, which would
        /// raise it again (under Mono until the stack overflows).
        /// </summary>
        private void SetWithoutChange(DataGridViewCell cell, object value)
        {
            // Detaching the handler keeps the write below from re-entering Grid_CellValueChanged.
            m_Grid.CellValueChanged -= Grid_CellValueChanged;
            cell.Value = value;
            m_Grid.CellValueChanged += Grid_CellValueChanged;
        }

        private void Insert()
        {
            if (m_Specification == null)
            {
                return;
            }
            // Takes the first free id: with PAR00 and PAR01 taken, it is PAR02; past 99 the format
            // gives three digits, such as PAR100.
            var i = 0;
            string id;
            do
            {
                id = DefaultPrefix + (i++).ToString("00", CultureInfo.InvariantCulture);
            }
            while (m_Specification.DataSet.ExistsID(id, null) || Items.ContainsKey(id));
            var item = new ParameterItemModel(id, 0.0, id, string.Empty, string.Empty);
            m_Specification.DataSet.Add(item);
            AddRow(item);
            m_RemoveButton.Enabled = true;
            Changed?.Invoke(this, EventArgs.Empty);
        }

        private void Remove()
        {
            // MultiSelect is off, so the first selected row is the only one; with none selected,
            // nothing happens.
            var row = m_Grid.SelectedRows.Cast<DataGridViewRow>().FirstOrDefault();
            if (m_Specification == null || !(row?.Tag is ParameterItemModel item))
            {
                return;
            }
            // The item is removed from the dictionary first, then its row from the grid.
            Items.Remove(item.Id);
            m_Grid.Rows.Remove(row);
            m_RemoveButton.Enabled = m_Grid.Rows.Count > 0;
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }
}
