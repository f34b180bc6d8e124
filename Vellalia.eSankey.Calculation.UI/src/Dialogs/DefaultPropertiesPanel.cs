/*
 * Shows and edits per-material values of local properties in a virtual-mode grid. InitPanel builds
 * Properties from the supplied property items, fills missing local properties with their defaults,
 * then configures the grid and creates one empty row per property. The grid pulls every cell by
 * row index into Properties through ValueNeeded, and writes edits back through ValuePushed, which
 * clamps the quantity and raises ComponentsChanged when the value changed. InitPanel must run
 * before the grid asks for values, since Properties is null until then.
 */
namespace Vellalia.eSankey.Calculation.UI.Dialogs
{

	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Windows.Forms;

	using eSankey.Calculation.DomainModel.Entries;
	using eSankey.Calculation.DomainModel.Properties;
	using Plugin.Contract;
	using UI.ProcessSpecification;

	public class DefaultPropertiesPanel : UserControl
	{


		/// <summary>
		/// Material and Properties stay null, and Materials unset, until InitPanel runs.
		/// </summary>
		public DefaultPropertiesPanel()
		{
			this.InitializeComponent();
			this.Material = null;
			this.Properties = null;
		}


		#region Properties

		public IEntryCollection Materials { get; private set; }

		public IEntry Material { get; private set; }

		public LocalPropertyCollection Properties { get; private set; }

		#endregion

		/// <summary>
		/// Replaces all panel state on each call; allProperties is required because each item's
		/// PropertyId is looked up in it, while properties may be null, leaving only the defaults.
		/// </summary>
		public void InitPanel(IEntryCollection myMaterials, PropertyCollection allProperties, IEntry myMaterial,
			IList<PropertyItemModel> properties)
		{
			// Created once and kept, so repeated InitPanel calls reuse the same column lookup
			// helper.
			if (this.dgs == null) {
				this.dgs = new DataGridSupport(this.DataGridView);
			}

			this.Item.ImageListLeft = this.imageList;
			// The Item column takes its icon from the hidden ItemType column.
			this.Item.ColumnIndexLeft = this.dgs.IndexOfColumn(this.ItemType);
			this.Materials = myMaterials;
			this.Material = myMaterial;
			this.Properties = new LocalPropertyCollection();
			if (properties != null) {
				foreach (var pim in properties) {
					var prop = allProperties[pim.PropertyId];
					// Unknown ids and non-local properties are dropped.
					if (prop != null && prop.LocalMaterialProperty) {
						this.Properties.Add(prop, pim.Value);
					}
				}
			}

			// Runs after the supplied values are loaded, so those values win and defaults only
			// fill local properties still missing.
			this.CheckProperties(allProperties);
			// Editing is disabled when no material is given.
			this.DataGridView.Enabled = this.Material != null;
			this.SetupPanel();
			this.CreateRows();
		}

		/// <summary>
		/// Matches by the property's Guid, so a property already added keeps its value and is not
		/// added twice.
		/// </summary>
		private void CheckProperties(PropertyCollection allProperties)
		{
			foreach (var prop in allProperties.LocalProperties()) {
				if (this.Properties.FindProperty(prop.Id.Guid) == null) {
					this.Properties.Add(prop, prop.DefaultValue);
				}
			}
		}

		private void SetupPanel()
		{
			// Same lazy creation as in InitPanel, so SetupPanel does not depend on InitPanel
			// having created the helper.
			if (this.dgs == null) {
				this.dgs = new DataGridSupport(this.DataGridView);
			}

			// In virtual mode the rows hold no data; every cell is read through ValueNeeded and
			// written through ValuePushed.
			this.DataGridView.VirtualMode = true;
			this.DataGridView.ReadOnly = false;
			this.DataGridView.AllowUserToAddRows = false;
			this.DataGridView.AllowUserToDeleteRows = false;
		}

		private void CreateRows()
		{
			// Keeps the row count equal to Properties.Count; with 3 properties, one row is added
			// and then copied twice.
			this.DataGridView.Rows.Clear();
			// An empty Properties leaves the grid with no rows, so no cell values are requested.
			if (this.Properties.Count > 0) {
				this.DataGridView.Rows.Add();
				if (this.Properties.Count > 1) {
					this.DataGridView.Rows.AddCopies(0, this.Properties.Count - 1);
				}
			}
		}

		#region Visualisieren des Datagrid

		protected void DataGridView_ValueNeeded(object sender, DataGridViewCellValueEventArgs e)
		{
			this.ValueNeeded(e);
		}

		protected virtual void ValueNeeded(DataGridViewCellValueEventArgs e)
		{
			// Rows outside Properties show an empty string instead of indexing past the
			// collection.
			if ((e.RowIndex < 0) | (e.RowIndex >= this.Properties.Count)) {
				e.Value = string.Empty;
				return;
			}

			var prop = this.Properties[e.RowIndex];
			var pm = prop.ReferenceObject as eSankey.Calculation.DomainModel.Properties.Property;
			// Value must hold a boxed double; this cast runs for every column of the row, not only
			// for Quantity.
			var propvalue = (double)prop.Value;

			if (e.ColumnIndex == this.dgs.IndexOfColumn(this.ItemType)) {
				// Offsets the group into the image list, so group 0 shows image 9 and group 2
				// shows image 11.
				e.Value = 9 + ((int)pm.Group);
			} else if (e.ColumnIndex == this.dgs.IndexOfColumn(this.Item)) {
				e.Value = pm.Name;
			} else if (e.ColumnIndex == this.dgs.IndexOfColumn(this.ItemUnit)) {
				e.Value = pm.Unit;
			} else if (e.ColumnIndex == this.dgs.IndexOfColumn(this.Quantity)) {
				e.Value = propvalue;
			} else {
				e.Value = string.Empty;
			}
		}

		#endregion

		#region Eingebende Daten entsprechend bearbeiten

		protected void DataGridView_ValuePushed(object sender, DataGridViewCellValueEventArgs e)
		{
			this.ValuePushed(e);
		}

		protected virtual void ValuePushed(DataGridViewCellValueEventArgs e)
		{
			// Edits to rows outside Properties are ignored.
			if ((e.RowIndex < 0) | (e.RowIndex >= this.Properties.Count)) {
				return;
			}

			var prop = this.Properties[e.RowIndex];
			// Null when the reference object is not an IEntry; the event still fires with that
			// null component.
			var entry = prop.ReferenceObject as IEntry;
			// Only Quantity is written back; edits arriving for any other column change nothing.
			if (e.ColumnIndex == this.dgs.IndexOfColumn(this.Quantity)) {
				var value = 0d;
				try {
					// Text that cannot be converted throws and falls back to 0, and negative input
					// is clamped to 0, so "-2" and "abc" both store 0.
					value = Convert.ToDouble(e.Value);
					if (value < 0) {
						value = 0;
					}
				} catch {
					value = 0;
				}
				// Read before UpdateComponent overwrites it; the event fires only when the stored
				// value actually changed.
				var oldvalue = (double)prop.Value;
				this.UpdateComponent(prop, value);
				if ((oldvalue != value) & (this.ComponentsChanged != null)) {
					var change = new ComponentEventArgs();
					change.Owner = this.Material;
					change.Component = entry;
					change.Mode = NodeUpdateModes.ValueChanged;
					change.Value = value;
					this.ComponentsChanged.Invoke(this, change);
				}
			}
		}

		/// <summary>
		/// The single place a property value is written; ValuePushed captures the old value before
		/// calling it.
		/// </summary>
		private void UpdateComponent(CustomProperty component, double value)
		{
			component.Value = value;
		}

		#endregion

		#region Events

		/// <summary>
		/// Raised by ValuePushed with ComponentEventArgs carrying Owner, Component, mode
		/// ValueChanged and the new value; handlers must cast the args to read them.
		/// </summary>
		public EventHandler ComponentsChanged;

		#endregion

		/// <summary>
		/// Commits a pending cell edit so ValuePushed runs before values are read.
		/// </summary>
		public void EndEdit()
		{
			this.DataGridView.EndEdit();
		}

		#region DataGridSupport

		/// <summary>
		/// Maps column objects to grid indices for InitPanel and both cell handlers; the handlers
		/// assume it already exists.
		/// </summary>
		protected DataGridSupport dgs;

		#endregion

		#region Designer

		#region Dispose

		/// <summary>
		///     Die verwendeten Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null)) {
				this.components.Dispose();
			}

			base.Dispose(disposing);
		}

		#endregion

		#region Vom Designer generierter Code

		/// <summary>
		///     Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		///     Benötigte Methode für die Designerunterstützung.
		///     Der Inhalt der Methode darf nicht mit dem Code-Editor geändert
		///     werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources =
				new System.ComponentModel.ComponentResourceManager(typeof(DefaultPropertiesPanel));
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			this.DataGridView = new System.Windows.Forms.DataGridView();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.ItemType = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Item = new MaterialColumn();
			this.Quantity = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ItemUnit = new System.Windows.Forms.DataGridViewTextBoxColumn();
			((System.ComponentModel.ISupportInitialize)(this.DataGridView)).BeginInit();
			this.SuspendLayout();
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
			this.DataGridView.Margin = new System.Windows.Forms.Padding(6);
			this.DataGridView.MultiSelect = false;
			this.DataGridView.Name = "DataGridView";
			this.DataGridView.RowHeadersVisible = false;
			this.DataGridView.Size = new System.Drawing.Size(992, 550);
			this.DataGridView.TabIndex = 3;
			this.DataGridView.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.DataGridView_ValueNeeded);
			this.DataGridView.CellValuePushed += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.DataGridView_ValuePushed);
			// 
			// imageList
			// 
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList.Images.SetKeyName(0, "umberto_period.png");
			this.imageList.Images.SetKeyName(1, "Umberto_UnKnown.png");
			this.imageList.Images.SetKeyName(2, "Umberto_Neutral.png");
			this.imageList.Images.SetKeyName(3, "Umberto_Good.png");
			this.imageList.Images.SetKeyName(4, "Umberto_Bad.png");
			this.imageList.Images.SetKeyName(5, "asterisk_orange.png");
			this.imageList.Images.SetKeyName(6, "database.png");
			this.imageList.Images.SetKeyName(7, "box.png");
			this.imageList.Images.SetKeyName(8, "package.png");
			this.imageList.Images.SetKeyName(9, "tag_blue.png");
			this.imageList.Images.SetKeyName(10, "tag_red.png");
			this.imageList.Images.SetKeyName(11, "tag_green.png");
			this.imageList.Images.SetKeyName(12, "tag_yellow.png");
			this.imageList.Images.SetKeyName(13, "tag_orange.png");
			this.imageList.Images.SetKeyName(14, "tag_purple.png");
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
			this.Item.HeaderText = "Property";
			this.Item.ImageListLeft = null;
			this.Item.ImageListRight = null;
			this.Item.Name = "Item";
			this.Item.ReadOnly = true;
			this.Item.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			// 
			// Quantity
			// 
			dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
			dataGridViewCellStyle1.Format = "N4";
			dataGridViewCellStyle1.NullValue = null;
			this.Quantity.DefaultCellStyle = dataGridViewCellStyle1;
			this.Quantity.FillWeight = 140F;
			this.Quantity.HeaderText = "Quantity";
			this.Quantity.Name = "Quantity";
			this.Quantity.Width = 140;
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
			// DefaultPropertiesPanel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(12F, 25F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.DataGridView);
			this.Margin = new System.Windows.Forms.Padding(6);
			this.Name = "DefaultPropertiesPanel";
			this.Size = new System.Drawing.Size(992, 550);
			((System.ComponentModel.ISupportInitialize)(this.DataGridView)).EndInit();
			this.ResumeLayout(false);

		}

		internal DataGridView DataGridView;
		private ImageList imageList;
		private DataGridViewTextBoxColumn ItemType;
		MaterialColumn Item;
		DataGridViewTextBoxColumn Quantity;
		DataGridViewTextBoxColumn ItemUnit;

		#endregion

		#endregion

	}

}
