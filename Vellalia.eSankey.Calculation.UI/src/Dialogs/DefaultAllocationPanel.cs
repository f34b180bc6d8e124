/*
 * Shows one grid row per allocation item of a process specification and lets the user pick an
 * allocation rule, and optionally a property, from a toolbar. Init stores its inputs, SetupPanel
 * builds the columns and the property menu, and SetupToolbar fills the rule menu and shows the
 * current choice. Init then marks every item invalid and creates one row per item, tagging each
 * row with its AllocationItemModel. OnChanged adds, revalidates or removes items as function
 * entries change, and CheckItems drops items left invalid. The grid runs in virtual mode, reading
 * and writing cells through the tagged models, and EndEdit writes the toolbar choice back into the
 * specification.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Vellalia.eSankey.Calculation.Common;
using Vellalia.eSankey.Calculation.DomainModel;
using Vellalia.eSankey.Calculation.DomainModel.Arrows;
using Vellalia.eSankey.Calculation.DomainModel.Nets;
using Vellalia.eSankey.Calculation.DomainModel.Nodes;
using Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications;
using Vellalia.eSankey.Calculation.DomainModel.Properties;
using Vellalia.eSankey.Calculation.DomainModel.Entries;
using Vellalia.eSankey.Calculation.Engine.Engine;
using Vellalia.eSankey.Calculation.Solver;
using Vellalia.eSankey.Calculation.UI.ProcessSpecification;
using Vellalia.eSankey.Calculation.UI.Entries;

using Vellalia.eSankey.Solver.Internal;


#endregion

namespace Vellalia.eSankey.Calculation.UI.Dialogs
{
	public class DefaultAllocationPanel : System.Windows.Forms.UserControl, ISpecificationPanel
	{
		/// <summary>
		/// Identifier shared by every instance and returned through GUID.
		/// </summary>
		public static Guid guid = Guid.Parse("3A210F9A-6860-4FC2-8A7F-0626D3B23B47");

		/// <summary>
		/// Default caption; Title falls back to the control's Name when this is empty.
		/// </summary>
		private string title = "Allocation Rules";

		public Guid GUID
		{
			get { return guid; }
		}

		public EntryCollectionWithMruEx Entries { get; private set; }
		public PropertyCollection Properties { get; private set; }
		public ProcessModel CalcNode { get; private set; }

		public List<ArrowModel> Links { get; private set; }
		public EventHandler Changed { get; set; }

		public int Index { get; private set; }

		#region ISpecificationPanel impl.

		public ImageList EntryImageList { get; set; }

		public ExtensionType Capabilities { get; set; }

		bool ISpecificationPanel.Visible
		{
			get { return this.Visible; }
			set { this.Visible = value; }
		}

		protected DataGridSupport dgs;

		protected ProcessSpecificationModel specification;
		/// <summary>
		/// Live view of the specification's allocation dictionary, keyed by item id; grid rows and
		/// this dictionary are added to and removed from together, so it needs specification to be
		/// set by Init before use.
		/// </summary>
		private Dictionary<string, AllocationItemModel> items {
			get { return specification.DataSet.Allocations;  }
		}

		/// <summary>
		/// This ISpecificationPanel property defines the text directly above the DataGridView
		/// in the Panel, as well as the TabPage text when this panel is embedded.
		/// This is already localized.
		/// </summary>
		public string Title {
			get {
				// A title set to whitespace is trimmed to "" by the setter, so the control's Name
				// is shown instead.
				if (title.Length < 1) return this.Name;
				return title;
			}
			set { title = value.Trim(); }
		}

		/// <summary>
		/// True for the InputEqualsOutput, OutputEqualsInput and Constant specification types;
		/// reads specification, so it is only valid after Init.
		/// </summary>
		public bool Disabled {
			get {
				if (specification.DataSet.ProcessSpecificationType == ProcessSpecificationType.InputEqualsOutput)
					return true;
				if (specification.DataSet.ProcessSpecificationType == ProcessSpecificationType.OutputEqualsInput)
					return true;
				if (specification.DataSet.ProcessSpecificationType == ProcessSpecificationType.Constant)
					return true;

				return false;
			}
		}

		#endregion

		public DefaultAllocationPanel()
		{
			this.InitializeComponent();
			Capabilities = ExtensionType.None;
		}

		/// <summary>
		/// Resets Changed to null, so handlers must be attached after Init; the steps must run in
		/// order because SetupPanel reads Properties and SetupToolbar reads specification.
		/// </summary>
		public void Init(IEntryCollectionWithMru entryCollection, PropertyCollection properties, ProcessModel aNode,
		                 ProcessSpecificationModel aSpecification,
		                 IEnumerable<ArrowModel> incomingArrows, IEnumerable<ArrowModel> outgoingArrows,
		                 int index, IEnumerable<StorageModel> storages)
		{
			Changed = null;
			this.Index = index;

			Entries = new EntryCollectionWithMruEx(entryCollection);
			this.Properties = properties;
			Links = getAllLinks(incomingArrows, outgoingArrows);

			CalcNode = aNode;
			specification = aSpecification;

			SetupPanel();
			SetupToolbar();

			// Every item starts invalid; Inserted notifications passed to OnChanged set Valid back
			// to true, and CheckItems later removes any item still invalid.
			foreach (AllocationItemModel item in items.Values) item.Valid = false;
			if (specification != null && items != null) CreateRows();
		}

		public void UpdateErrorState(Dictionary<string, ICalculationError> varErrors, Dictionary<int, ICalculationError> functionErrors, out ErrorLevel errorLevel)
		{
			errorLevel = ErrorLevel.Nothing;
		}

		/// <summary>
		/// Outgoing arrows come first, then incoming; FindLink searches this list by id.
		/// </summary>
		private List<ArrowModel> getAllLinks(IEnumerable<ArrowModel> inputLinks, IEnumerable<ArrowModel> outputLinks)
		{
			var list = new List<ArrowModel>();
			foreach (var link in outputLinks) list.Add(link);
			foreach (var link in inputLinks) list.Add(link);
			return list;
		}

		private void SetupToolbar()
		{
			// While this flag is set, ButtonAllocationMethod_SelectedIndexChanged ignores clicks,
			// so rebuilding the menu cannot change the selection.
			inUpdateCombobox = true;
			this.ButtonAllocationMethod.DropDownItems.Clear();
			// Offers the AllocationRule values 0 to 2; each menu item's Tag holds its rule, which
			// the click handler and the check marks rely on.
			for (int i = 0; i <= 2; i++) {
				string s = ((AllocationRule) i).ToString();
				ToolStripItem tsi = ButtonAllocationMethod.DropDownItems.Add(s);
				tsi.Tag = (AllocationRule) i;
				tsi.Click += ButtonAllocationMethod_SelectedIndexChanged;
			}

			// When the interface defers to DefaultAllocation, the dataset's stored default method
			// and property are shown; otherwise the interface's own values are.
			if (specification.Interface.AllocationMethod == AllocationRule.DefaultAllocation) {
				this.AllocationMethod = specification.DataSet.DefaultAllocationMethod;
				this.AllocationPropertyId = specification.DataSet.DefaultAllocationPropertyId;
			} else {
				this.AllocationMethod = specification.Interface.AllocationMethod;
				this.AllocationPropertyId = specification.Interface.AllocationPropertyId;
			}

            this.inUpdateCombobox = false;
		}

		#region Toolbar Events

		/// <summary>
		/// Copies the clicked item's text and Tag to the split button; the Tag is what
		/// AllocationMethod reads back.
		/// </summary>
		private void ButtonAllocationMethod_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (inUpdateCombobox == false && sender != null && sender is ToolStripMenuItem) {
				var tsmi = sender as ToolStripMenuItem;
				if (tsmi.Tag != null) {
					ButtonAllocationMethod.Text = tsmi.Text;
					ButtonAllocationMethod.Tag = tsmi.Tag;
				}
			}
		}

		/// <summary>
		/// The selected property lives in ButtonProperty.Tag; the getter returns null when the Tag
		/// is missing or not a PropertyId, and the setter shows "Property" for a null id.
		/// </summary>
		public PropertyId AllocationPropertyId {
			get {
				if (ButtonProperty.Tag != null && ButtonProperty.Tag is PropertyId) {
					return (PropertyId) ButtonProperty.Tag;
				}
				return null;
            }
			set {
				ButtonProperty.Text = PropertyToString(value);
				ButtonProperty.Tag = value;
			}
		}

		/// <summary>
		/// Stored in ButtonAllocationMethod.Tag; without a Tag the getter returns
		/// default(AllocationRule), the enum's zero value.
		/// </summary>
		public AllocationRule AllocationMethod {
			get {
				if (ButtonAllocationMethod.Tag != null) {
					return (AllocationRule) ButtonAllocationMethod.Tag;
				}
				return default(AllocationRule);
			}
			set {
				ButtonAllocationMethod.Text = value.ToString();
				ButtonAllocationMethod.Tag = value;
			}
		}

		/// <summary>
		/// Checks only the menu item whose rule equals the current AllocationMethod.
		/// </summary>
		void ButtonAllocationMethod_DropDownOpening(object sender, EventArgs e)
		{
			AllocationRule ar = AllocationMethod;
			foreach (ToolStripItem tsi in ButtonAllocationMethod.DropDownItems) {
				if (tsi != null && tsi is ToolStripMenuItem && tsi.Tag != null && tsi.Tag is AllocationRule) {
					(tsi as ToolStripMenuItem).Checked = ((AllocationRule) tsi.Tag == ar);
				}
			}
        }

		void ButtonAllocationMethod_Click(object sender, EventArgs e)
		{
			this.ButtonAllocationMethod.ShowDropDown();
		}

		/// <summary>
		/// Items tagged with the selected PropertyId are checked; any menu item without a
		/// PropertyId Tag is unchecked and disabled.
		/// </summary>
		void ButtonProperty_DropDownOpening(object sender, EventArgs e)
		{
			var id = AllocationPropertyId;
			foreach (ToolStripItem tsi in ButtonProperty.DropDownItems) {
				if (tsi != null && tsi is ToolStripMenuItem && tsi.Tag is PropertyId) {
					(tsi as ToolStripMenuItem).Checked = (AggregateId)(PropertyId) tsi.Tag == (AggregateId)id;
				} else {
					if (tsi != null && tsi is ToolStripMenuItem) {
						(tsi as ToolStripMenuItem).Checked = false;
						(tsi as ToolStripMenuItem).Enabled = false;
					}
				}
			}
        }

		void ButtonProperty_Click(object sender, EventArgs e)
		{
			ButtonProperty.ShowDropDown();
		}

		/// <summary>
		/// AllocationType values 0 to 4 are treated as the solution choices by SetupPanel and
		/// StringToAllocationTypes.
		/// </summary>
		private int AllocationTypesCount()
		{
			return 5;
		}

		private string AllocationTypeToString(AllocationType at)
		{
			return at.ToString().UpdatedEnumText();
		}

		/// <summary>
		/// Reverses AllocationTypeToString by comparing the display text of each value 0 to 4; text
		/// that matches none falls back to MassFlow.
		/// </summary>
		private AllocationType StringToAllocationTypes(string s)
		{
			AllocationType temp = AllocationType.MassFlow;
			for (int i = 0; i < AllocationTypesCount(); i++) {
				AllocationType t = (AllocationType)i;
				if (AllocationTypeToString(t) == s) {
					temp = t;
					break;
				}
			}
			return temp;
		}

		/// <summary>
		/// Returns the property held by the first menu item whose Tag is a Property with an id
		/// equal to the given one under AggregateId comparison, or null if there is none.
		/// </summary>
		private Property FindProperty(PropertyId id)
		{
			Property result = null;
			foreach (ToolStripItem tsi in ButtonProperty.DropDownItems) {
				if (tsi.Tag != null && tsi.Tag is Property) {
					Property prop = tsi.Tag as Property;
					if ((AggregateId)prop.Id == (AggregateId)id) {
						result = prop;
						break;
					}
				}
			}
			return result;
		}

		#endregion

		/// <summary>
		/// Replaces the designer's combo items with the display text of the five types, so the cell
		/// values match what StringToAllocationTypes compares against.
		/// </summary>
		protected void SetupPanel()
		{
			SolutionColumn.Items.Clear();
			for (int i = 0; i < AllocationTypesCount(); i++) {
				SolutionColumn.Items.Add(AllocationTypeToString((AllocationType)i));
			}

			this.MaterialColumn.ImageListLeft = EntryImageList;
			this.MaterialColumn.ColumnIndexLeft = 0;
			this.MaterialColumn.ImageListRight = imageList2;
			this.MaterialColumn.ColumnIndexRight = 6;

			dgs = new DataGridSupport(DataGridView);
			// In virtual mode cells hold no data; every value is fetched through ValueNeeded and
			// stored back through ValuePushed.
			DataGridView.VirtualMode = true;

			DataGridView.ReadOnly = false;
			DataGridView.AllowUserToAddRows = false;
			DataGridView.AllowUserToDeleteRows = false;

			// Setup default allocation menu

			this.ButtonProperty.DropDownItems.Clear();
			// Local properties are added before visible material properties; the flag keeps
			// ButtonProperty_SelectedIndexChanged inactive while the menu is built.
			this.inUpdateProperties = true;
			AddProperties(this.Properties.LocalProperties());
			AddProperties(this.Properties.VisibleMaterialProperties());
			this.inUpdateProperties = false;
		}

		/// <summary>
		/// Adds one menu item per property whose Tag is its PropertyId, with clicks routed to
		/// ButtonProperty_SelectedIndexChanged.
		/// </summary>
		private void AddProperties(Property[] props)
		{
			foreach (Property prop in props) {
				if (FindProperty(prop.Id) == null) {
					ToolStripItem tsi = ButtonProperty.DropDownItems.Add(PropertyToString(prop.Id));
					tsi.Tag = prop.Id;
					tsi.Click += ButtonProperty_SelectedIndexChanged;
				}
			}
		}

		private bool inUpdateCombobox = false;
		private bool inUpdateProperties = false;

		/// <summary>
		/// Stores the clicked item's PropertyId in ButtonProperty's Tag and shows its name, which
		/// AllocationPropertyId and EndEdit then read.
		/// </summary>
		private void ButtonProperty_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (inUpdateProperties == false && sender != null && sender is ToolStripMenuItem) {
				var tsmi = sender as ToolStripMenuItem;
				if (tsmi.Tag != null && tsmi.Tag is PropertyId) {
					var propertyName = (PropertyId) tsmi.Tag;
					ButtonProperty.Text = PropertyToString(propertyName);
					ButtonProperty.Tag = propertyName;
				}
			}
		}

		/// <summary>
		/// Gives "Property" for a null id, an empty string for an id not found in Properties, and
		/// otherwise the property's name.
		/// </summary>
		private string PropertyToString(PropertyId propertyId)
		{
			if ((AggregateId)propertyId != null) {
				var property = this.Properties[propertyId];
				return property != null ? property.Name : string.Empty;
			}
			return "Property";
		}

		/// <summary>
		/// Acts only on InOutEventArgs carrying an InOutItemModel with a known entry, and only for
		/// function entries on the opposite side: an OutputFunction on the input side or an
		/// InputFunction on the output side.
		/// </summary>
		public void OnChanged(object sender, EventArgs args)
		{
			if ((args is InOutEventArgs && this.Entries != null)) {
				var inOutArgs = args as InOutEventArgs;
				if (inOutArgs.Item is InOutItemModel) {
					var item = inOutArgs.Item as InOutItemModel;
					IEntry entry = this.Entries[item.EntryId];
					if (entry == null) return;
					if (inOutArgs.Side == SpecificationSides.Input && entry.EntryType == EntryType.OutputFunction) {
						CheckFunction(inOutArgs);
					} else if (inOutArgs.Side == SpecificationSides.Output && entry.EntryType == EntryType.InputFunction)  {
						CheckFunction(inOutArgs);
					}
				}
			}
		}

		/// <summary>
		/// LinkUpdated is ignored. Inserted creates an item with value -1.0, MassFlow and the
		/// event's side, then appends, tags and selects a new row, or marks an existing item valid.
		/// Removed deletes both the row and the dictionary entry.
		/// </summary>
		private void CheckFunction(InOutEventArgs args)
		{
			var item = args.Item as InOutItemModel;
			if (item == null) return;
			AllocationItemModel allocationItem;
			items.TryGetValue(item.Id, out allocationItem);
			var mode = args.Mode;
			if (mode == NodeUpdateModes.LinkUpdated) {
			} else {
				if (mode == NodeUpdateModes.Inserted) {
					if (allocationItem == null) {
						if (this.Entries[item.EntryId] != null) {
							AllocationItemModel dai = new AllocationItemModel(item.Id, -1.0, AllocationType.MassFlow, args.Side, true);
							items.Add(item.Id, dai);
							var i = DataGridView.Rows.Add();
							DataGridView.Rows[i].Tag = dai;
							DataGridView.Rows[i].Selected = true;
						}
					} else {
						allocationItem.Valid = true;
					}
				} else if (mode == NodeUpdateModes.Removed) {
					if (allocationItem != null) {
						RemoveDataGridViewRow(allocationItem.Id);
						items.Remove(allocationItem.Id);
					}
				}
			}
		}

		/// <summary>
		/// Keeps the index of the last row tagged with this id and removes that one row; nothing
		/// happens if no row matches.
		/// </summary>
		private void RemoveDataGridViewRow(string id)
		{
			int index = -1;
			foreach (DataGridViewRow dgvr in DataGridView.Rows) {
				if (dgvr.Tag != null && dgvr.Tag is AllocationItemModel && (dgvr.Tag as AllocationItemModel).Id == id) {
					index = dgvr.Index;
				}
			}
			if (index >= 0) {
				DataGridView.Rows.RemoveAt(index);
			}
		}

		/// <summary>
		/// Commits any pending cell edit first so ValuePushed has stored it. The dataset defaults
		/// change only while the specification is unlocked. A property-based rule whose property is
		/// not found resets the interface to the default rule and clears the stored property id.
		/// Other rules leave the stored property id as it is.
		/// </summary>
		public void EndEdit()
		{
			this.DataGridView.EndEdit();
			if (specification.Locked == false) specification.DataSet.DefaultAllocationMethod = AllocationMethod;
			if (AllocationMethod == AllocationRule.PropertyBased) {
				var property = this.Properties[AllocationPropertyId];
				if (property == null) {
					specification.Interface.SetNonPropertyAllocationMethod(default(AllocationRule));
					if (specification.Locked == false) specification.DataSet.DefaultAllocationPropertyId = null;
				} else {
					specification.Interface.SetPropertyAllocationMethod(property.Id);
					if (specification.Locked == false) specification.DataSet.DefaultAllocationPropertyId = property.Id;
				}
			} else {
				specification.Interface.SetNonPropertyAllocationMethod(AllocationMethod);
			}
		}

		/// <summary>
		/// Iterates over a copied list because removing from the dictionary while enumerating it
		/// directly would throw.
		/// </summary>
		internal void CheckItems()
		{
			foreach (AllocationItemModel item in items.Values.ToList()) {
				if (item.Valid == false) {
					RemoveDataGridViewRow(item.Id);
					items.Remove(item.Id);
				}
			}
		}

		/// <summary>
		/// Linear search by AggregateId equality; returns null when no arrow matches.
		/// </summary>
		private ArrowModel FindLink(ArrowId aLinkGUID)
		{
			ArrowModel result = null;
			foreach (ArrowModel link in Links) {
				if ((AggregateId)link.Id == (AggregateId)aLinkGUID) {
					result = link;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Adds one row and then copies of it, e.g. 3 items give 1 row plus 2 copies; rows are
		/// tagged in the dictionary's enumeration order, and their values come later from
		/// ValueNeeded.
		/// </summary>
		protected virtual void CreateRows()
		{
			this.DataGridView.Rows.Clear();
			if (items.Count > 0) {
				this.DataGridView.Rows.Add();
				if (items.Count > 1) {
					this.DataGridView.Rows.AddCopies(0, items.Count - 1);
				}
			}
			int i = 0;
			foreach (AllocationItemModel item in items.Values) {
				this.DataGridView.Rows[i].Tag = item;
				i++;
			}
		}

		protected void DataGridView_ValueNeeded(object sender, DataGridViewCellValueEventArgs e)
		{
			ValueNeeded(e);
		}

		/// <summary>
		/// A row index out of range, or a row without an AllocationItemModel Tag, yields an empty
		/// string.
		/// </summary>
		protected void ValueNeeded(DataGridViewCellValueEventArgs e)
		{
			if (e.RowIndex < 0 | e.RowIndex >= DataGridView.Rows.Count) {
				e.Value = string.Empty;
				return;
			}
			AllocationItemModel item = null;
			var row = DataGridView.Rows[e.RowIndex];
			if (row.Tag != null && row.Tag is AllocationItemModel) {
				item = row.Tag as AllocationItemModel;
			} else {
				e.Value = string.Empty;
				return;
			}

			// Looks up the item's arrow in the interface; input items show the arrow's source node
			// and output items its destination. No arrow, or an arrow not in Links, gives "Not
			// Assigned".
			if (e.ColumnIndex == dgs.IndexOfColumn(this.NodeColumn)) {
				ArrowId link;
				if (specification.Interface.ItemArrows.TryGetValue(item.Id, out link)) {
					var node = FindLink(link);
					if (node != null) {
						if (item.Side == SpecificationSides.Input) e.Value = node.SourceNode.Name;
						else e.Value = node.DestinationNode.Name;
					} else e.Value = "Not Assigned";
				} else e.Value = "Not Assigned";

			} else if (e.ColumnIndex == dgs.IndexOfColumn(this.MaterialColumn)) {
				// Falls back to the item id when no entry is found.
				var entry = specification.DataSet.Entry(this.Entries, item.Id);
				if (entry != null) e.Value = entry.Name;
				else e.Value = item.Id.ToString();

			} else if (e.ColumnIndex == dgs.IndexOfColumn(this.TypeColumn)) {
				var entry = specification.DataSet.Entry(this.Entries, item.Id);
				// Shifted by one so that 0 means no entry, e.g. an entry type with value 0 is
				// shown as 1.
				if (entry != null) e.Value = 1 + (int)entry.EntryType;
				else e.Value = 0;

			} else if (e.ColumnIndex == dgs.IndexOfColumn(this.SideColumn)) {
				e.Value = item.Side.ToString();

			} else if (e.ColumnIndex == dgs.IndexOfColumn(this.SolutionColumn)) {
				e.Value = item.AllocationType.ToString().UpdatedEnumText();

			} else if (e.ColumnIndex == dgs.IndexOfColumn(this.ReadOnlyColumn)) {
				// 1 marks a read-only entry; a missing entry counts as not read-only.
				int ro = 0;
				var entry = specification.DataSet.Entry(this.Entries, item.Id);
				if (entry != null && entry.ReadOnly) ro = 1;
				e.Value = ro;
			} else {
				e.Value = string.Empty;
			}
		}

		protected void DataGridView_ValuePushed(object sender, DataGridViewCellValueEventArgs e)
		{
			ValuePushed(e);
		}

		/// <summary>
		/// Only the solution column is written back: its display text is converted through
		/// StringToAllocationTypes into the row's model.
		/// </summary>
		protected void ValuePushed(DataGridViewCellValueEventArgs e)
		{
			if (e.RowIndex < 0 | e.RowIndex >= DataGridView.Rows.Count) return;

			if (e.ColumnIndex == dgs.IndexOfColumn(this.SolutionColumn)) {
				if (e.Value != null) {
					var row = DataGridView.Rows[e.RowIndex];
					if (row.Tag != null && row.Tag is AllocationItemModel) {
						var item = row.Tag as AllocationItemModel;
						item.AllocationType = StringToAllocationTypes(e.Value.ToString());
					}
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			// Disposes the designer's component container, which owns imageList2.
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Ergänzungen

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DefaultAllocationPanel));
			this.DataGridView = new System.Windows.Forms.DataGridView();
			this.TypeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.GUIDColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.NodeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.MaterialColumn = new Vellalia.eSankey.Calculation.UI.Dialogs.MaterialColumn();
			this.SideColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.SolutionColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.ReadOnlyColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.ButtonAllocationMethod = new System.Windows.Forms.ToolStripSplitButton();
			this.ButtonProperty = new System.Windows.Forms.ToolStripSplitButton();
			this.imageList2 = new System.Windows.Forms.ImageList(this.components);
			this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.materialColumn1 = new Vellalia.eSankey.Calculation.UI.Dialogs.MaterialColumn();
			this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			((System.ComponentModel.ISupportInitialize)(this.DataGridView)).BeginInit();
			this.toolStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// DataGridView
			// 
			this.DataGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.DataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.DataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.TypeColumn,
            this.GUIDColumn,
            this.NodeColumn,
            this.MaterialColumn,
            this.SideColumn,
            this.SolutionColumn,
            this.ReadOnlyColumn});
			this.DataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.DataGridView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
			this.DataGridView.Location = new System.Drawing.Point(0, 0);
			this.DataGridView.MultiSelect = false;
			this.DataGridView.Name = "DataGridView";
			this.DataGridView.RowHeadersVisible = false;
			this.DataGridView.Size = new System.Drawing.Size(946, 350);
			this.DataGridView.TabIndex = 1;
			this.DataGridView.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.DataGridView_ValueNeeded);
			this.DataGridView.CellValuePushed += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.DataGridView_ValuePushed);
			// 
			// TypeColumn
			// 
			this.TypeColumn.HeaderText = "Type";
			this.TypeColumn.Name = "TypeColumn";
			this.TypeColumn.ReadOnly = true;
			this.TypeColumn.Visible = false;
			this.TypeColumn.Width = 50;
			// 
			// GUIDColumn
			// 
			this.GUIDColumn.HeaderText = "GUID";
			this.GUIDColumn.Name = "GUIDColumn";
			this.GUIDColumn.ReadOnly = true;
			this.GUIDColumn.Visible = false;
			// 
			// NodeColumn
			// 
			this.NodeColumn.HeaderText = "Node";
			this.NodeColumn.Name = "NodeColumn";
			this.NodeColumn.ReadOnly = true;
			this.NodeColumn.Width = 160;
			// 
			// MaterialColumn
			// 
			this.MaterialColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.MaterialColumn.ColumnIndexLeft = 0;
			this.MaterialColumn.ColumnIndexRight = 0;
			this.MaterialColumn.HeaderText = "Function (Entry)";
			this.MaterialColumn.ImageListLeft = null;
			this.MaterialColumn.ImageListRight = null;
			this.MaterialColumn.Name = "MaterialColumn";
			this.MaterialColumn.ReadOnly = true;
			// 
			// SideColumn
			// 
			this.SideColumn.HeaderText = "Side";
			this.SideColumn.Name = "SideColumn";
			this.SideColumn.ReadOnly = true;
			// 
			// SolutionColumn
			// 
			this.SolutionColumn.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.ComboBox;
			this.SolutionColumn.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.SolutionColumn.HeaderText = "Solution";
			this.SolutionColumn.Items.AddRange(new object[] {
            "Allocation (Partitioning)",
            "Cost-Based Partitioning",
            "Avoided Burden",
            "System Expansion",
            "Surplus"});
			this.SolutionColumn.Name = "SolutionColumn";
			this.SolutionColumn.Width = 225;
			// 
			// ReadOnlyColumn
			// 
			this.ReadOnlyColumn.HeaderText = "RO";
			this.ReadOnlyColumn.Name = "ReadOnlyColumn";
			this.ReadOnlyColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			this.ReadOnlyColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.ReadOnlyColumn.Visible = false;
			this.ReadOnlyColumn.Width = 20;
			// 
			// toolStrip1
			// 
			this.toolStrip1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ButtonAllocationMethod,
            this.ButtonProperty});
			this.toolStrip1.Location = new System.Drawing.Point(0, 350);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.Size = new System.Drawing.Size(946, 25);
			this.toolStrip1.TabIndex = 2;
			this.toolStrip1.Text = "toolStrip1";
			// 
			// ButtonAllocationMethod
			// 
			this.ButtonAllocationMethod.Image = ((System.Drawing.Image)(resources.GetObject("ButtonAllocationMethod.Image")));
			this.ButtonAllocationMethod.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.ButtonAllocationMethod.Name = "ButtonAllocationMethod";
			this.ButtonAllocationMethod.Size = new System.Drawing.Size(138, 22);
			this.ButtonAllocationMethod.Text = "Allocation Method";
			this.ButtonAllocationMethod.DropDownOpening += new System.EventHandler(this.ButtonAllocationMethod_DropDownOpening);
			this.ButtonAllocationMethod.Click += new System.EventHandler(this.ButtonAllocationMethod_Click);
			// 
			// ButtonProperty
			// 
			this.ButtonProperty.Image = ((System.Drawing.Image)(resources.GetObject("ButtonProperty.Image")));
			this.ButtonProperty.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.ButtonProperty.Name = "ButtonProperty";
			this.ButtonProperty.Size = new System.Drawing.Size(84, 22);
			this.ButtonProperty.Text = "Property";
			this.ButtonProperty.DropDownOpening += new System.EventHandler(this.ButtonProperty_DropDownOpening);
			this.ButtonProperty.Click += new System.EventHandler(this.ButtonProperty_Click);
			// 
			// imageList2
			// 
			this.imageList2.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList2.ImageStream")));
			this.imageList2.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList2.Images.SetKeyName(0, "Empty.png");
			this.imageList2.Images.SetKeyName(1, "Locked.png");
			// 
			// dataGridViewTextBoxColumn1
			// 
			this.dataGridViewTextBoxColumn1.HeaderText = "Type";
			this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
			this.dataGridViewTextBoxColumn1.ReadOnly = true;
			this.dataGridViewTextBoxColumn1.Visible = false;
			this.dataGridViewTextBoxColumn1.Width = 50;
			// 
			// dataGridViewTextBoxColumn2
			// 
			this.dataGridViewTextBoxColumn2.HeaderText = "GUID";
			this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
			this.dataGridViewTextBoxColumn2.ReadOnly = true;
			this.dataGridViewTextBoxColumn2.Visible = false;
			// 
			// dataGridViewTextBoxColumn3
			// 
			this.dataGridViewTextBoxColumn3.HeaderText = "Node";
			this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
			this.dataGridViewTextBoxColumn3.ReadOnly = true;
			this.dataGridViewTextBoxColumn3.Width = 160;
			// 
			// materialColumn1
			// 
			this.materialColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.materialColumn1.ColumnIndexLeft = 0;
			this.materialColumn1.ColumnIndexRight = 0;
			this.materialColumn1.HeaderText = "Function (Entry)";
			this.materialColumn1.ImageListLeft = null;
			this.materialColumn1.ImageListRight = null;
			this.materialColumn1.Name = "materialColumn1";
			this.materialColumn1.ReadOnly = true;
			// 
			// dataGridViewTextBoxColumn4
			// 
			this.dataGridViewTextBoxColumn4.HeaderText = "Side";
			this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
			this.dataGridViewTextBoxColumn4.ReadOnly = true;
			// 
			// dataGridViewTextBoxColumn5
			// 
			this.dataGridViewTextBoxColumn5.HeaderText = "RO";
			this.dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
			this.dataGridViewTextBoxColumn5.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			this.dataGridViewTextBoxColumn5.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.dataGridViewTextBoxColumn5.Visible = false;
			this.dataGridViewTextBoxColumn5.Width = 20;
			// 
			// DefaultAllocationPanel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.DataGridView);
			this.Controls.Add(this.toolStrip1);
			this.Name = "DefaultAllocationPanel";
			this.Size = new System.Drawing.Size(946, 375);
			((System.ComponentModel.ISupportInitialize)(this.DataGridView)).EndInit();
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		/// <summary>
		/// Designer fields; the grid and the two toolbar buttons also hold the panel's state
		/// through row and button Tags.
		/// </summary>
		private DataGridView DataGridView;
		private DataGridViewTextBoxColumn TypeColumn;
		private DataGridViewTextBoxColumn GUIDColumn;
		private DataGridViewTextBoxColumn NodeColumn;
		private MaterialColumn MaterialColumn;
		private DataGridViewTextBoxColumn SideColumn;
		private DataGridViewComboBoxColumn SolutionColumn;
		private DataGridViewTextBoxColumn ReadOnlyColumn;
		public ToolStrip toolStrip1;
		private ToolStripSplitButton ButtonAllocationMethod;
		private ToolStripSplitButton ButtonProperty;
		private ImageList imageList2;
		private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
		private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
		private DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
		private MaterialColumn materialColumn1;
		private DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
		private DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
	}
}
