/*
 * Shows a modal WinForms dialog around a TabbedColorPicker so the user can pick a color,
 * optionally add it to a favorites list, and import or export custom colors through handlers the
 * caller supplies. A caller builds the dialog, may chain ApplyImportExportHandlers, sets a
 * favorites list or color type, shows a starting color, then reads SelectedColor after OK. New
 * color objects come from CreateColor when it is set, otherwise from m_DataInstanceType. That type
 * is set by SetFavoritesList, SetColorType or the first ShowColor. Switching tabs swaps the
 * add-to-favorites panel for the import/export panel. The add-to-favorites checkbox state is
 * restored from application settings on load and saved on close.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Vellalia.Drawing.Properties;
using Vellalia.Drawing.Windows.Forms.Properties;
using Vellalia.Drawing.Windows.Forms;
using Ixvivex.Core.Utilities;
using System.ComponentModel;

namespace Vellalia.Drawing.Windows.Forms
{
	public class SelectNetColorDialog : Form, ISelectNetColorDialog
	{
		private IColorBuilder m_ColorBuilder;
		private Func<IEnumerable<IColor>> m_ImportHandler;
		private Action<IEnumerable> m_ExportHandler;

		public SelectNetColorDialog(bool showAddToFavoritesCheckBox, IColorBuilder colorBuilder, bool transparentColorSupport = true)
		{
			m_ColorBuilder = colorBuilder;
			InitializeComponent();
			tabbedColorPicker.TransparentColorSupport = transparentColorSupport;
			// The import and export buttons start hidden; ApplyImportExportHandlers shows each one
			// only when its handler is non-null.
			SetupVisibilityOfOptionialControls(showAddToFavoritesCheckBox, false);
			tabbedColorPicker.TabPageChanged += TabbedColorPickerTabPageChanged;
		}

		/// <summary>
		/// Returns this so the call can be chained after the constructor.
		/// </summary>
		public SelectNetColorDialog ApplyImportExportHandlers(Func<IEnumerable<IColor>> importHandler, Action<IEnumerable> exportHandler)
		{
			m_ImportHandler = importHandler;
			m_ExportHandler = exportHandler;
			buttonImport.Visible = m_ImportHandler != null;
			buttonExport.Visible = m_ExportHandler != null;
			return this;
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			
			// Pen mode disables import and export. Any other mode that is not brush mode disables
			// favorites and shrinks the client area to the picker's height plus the button panel's
			// height.
			switch (ColorEditMode)
			{
				case ColorEditMode.EditPen:
				// Because UpdateExportButtonEnablement also requires buttonImport.Enabled, export
				// stays disabled in pen mode.
				buttonImport.Enabled = buttonExport.Enabled = false;
					Text = Resources.SelectPenColorCaption;
					break;
				case ColorEditMode.EditBrush:
					Text = Resources.SelectBrushColorCaption;
					break;
				default:
					Text = Resources.SelectColorCaption;
					chkAddToFavorites.Enabled = false;
					tabbedColorPicker.Dock = DockStyle.Top;
					ClientSize = new Size(ClientSize.Width, tabbedColorPicker.Height + panelButtons.Height);
					break;
			}

			// Restores the value that OnClosed saved from the last dialog.
			chkAddToFavorites.Checked = Settings.Default.LastCheckStatus_Add2Favorite;
		}

		private void TabbedColorPickerTabPageChanged(object sender, EventArgs e)
		{
			var page = tabbedColorPicker.CurrentTabPage;
			// The checkbox is enabled only off the Custom tab and outside solid-color mode;
			// SetFavoritesList also sets this flag, and whichever runs last decides its state.
			chkAddToFavorites.Enabled = (page != TabbedColorPickerTabPage.Custom && ColorEditMode != ColorEditMode.EditSolidColor);


			// Standard and Custom show the favorites panel; every other page shows import/export.
			switch (page)
			{
				case TabbedColorPickerTabPage.Standard:
				case TabbedColorPickerTabPage.Custom:
					EnableAddToFavoritesPanel();
					break;
				default:
					EnableImportExportPanel();
					break;
			}
		}

		public void ShowColor(IColor color)
		{
			if (color == null) throw new ArgumentNullException("color");
			tabbedColorPicker.ShowColor(color);

			// Only the first color fixes the instance type, so an earlier SetFavoritesList or
			// SetColorType is never overridden here.
			if (m_DataInstanceType == null)
			{
				m_DataInstanceType = color.GetInstanceType();
			}
		}

		public void SetColorProperties(IColor color)
		{
			tabbedColorPicker.Apply(color);
		}

		/// <summary>
		/// Each read builds a fresh color and fills it from the picker, so two reads return two
		/// distinct objects.
		/// </summary>
		public IColor SelectedColor
		{
			get
			{
				IColor color = GetNewColor();
				tabbedColorPicker.Apply(color);
				return color;
			}
		}

		public ColorEditMode ColorEditMode
		{
			get { return tabbedColorPicker.ColorEditMode; }
			set { tabbedColorPicker.ColorEditMode = value; }
		}

		public void SetFavoritesList<T>(BindingList<T> dataSource)
			where T : IColor
		{
			m_DataInstanceType = typeof(T);

			// Moves the ListChanged subscription to the new list so only that list updates the
			// export button; passing the same list again leaves a single subscription.
			if (dataSource != m_DataSource)
			{
				if (m_DataSource != null)
				{
					((BindingList<T>)m_DataSource).ListChanged -= DataSourceListChanged;
				}

				m_DataSource = dataSource;

				if (dataSource != null)
				{
					((BindingList<T>)m_DataSource).ListChanged += DataSourceListChanged;
				}
			}
			tabbedColorPicker.CustomColors = dataSource;
			chkAddToFavorites.Enabled = dataSource != null;
			UpdateExportButtonEnablement();
		}

		public void SetColorType(Type type)
		{
			m_DataInstanceType = type;
			// Clearing the list leaves the favorites checkbox disabled until a new list is
			// supplied.
			m_DataSource = null;
			tabbedColorPicker.CustomColors = m_DataSource;
			chkAddToFavorites.Enabled = m_DataSource != null;
		}


		private void DataSourceListChanged(object sender, ListChangedEventArgs e)
		{
			UpdateExportButtonEnablement();
		}

		#region private

		public CreateInstanceDelegate CreateColor
		{
			get { return m_CreateColor; }
			set { m_CreateColor = value; }
		}

		private Type m_DataInstanceType;
		private IList m_DataSource;
		private CreateInstanceDelegate m_CreateColor;

		/// <summary>
		/// CreateColor takes precedence over the instance type; Activator needs a public
		/// parameterless constructor on that type.
		/// </summary>
		protected virtual IColor GetNewColor()
		{
			if (m_DataInstanceType == null && CreateColor == null)
			{
				throw new Exception(
					"InstanceType not defined. Use SetDataSource to set the InstanceType.");
			}
			return CreateColor == null ? (IColor)Activator.CreateInstance(m_DataInstanceType) : CreateColor();
		}

		#endregion

		#region Manufacture name and controls

		public string ColorListCaption
		{
			get { return tabbedColorPicker.ColorListCaption; }
			set
			{
				tabbedColorPicker.ColorListCaption = value;
				// For a value of "Brushes", the checkbox reads the Add2Custom resource text, a
				// space, then "Brushes".
				chkAddToFavorites.Text = string.Format("{0} {1}", Resources.Add2Custom, value);
			}
		}

		[Obsolete("This method allows removing tabs by passing -1 index, but leads in special cases to exceptions (e.g. remove named colors tab, applying named color -> NotImplementedException")]
		public void SetTabPageIndex(int index, TabbedColorPickerTabPage page)
		{
			tabbedColorPicker.SetTabPageIndex(index, page);
		}
		#endregion

		void BtnHelpClick(object sender, EventArgs e)
		{
			OnHelpRequested(new HelpEventArgs(Point.Empty));
		}

		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			base.OnClosing(e);
			if (DialogResult == DialogResult.OK)
			{
				// A close with OK while no color is selected is cancelled, so the dialog stays
				// open after BtnOkClick's warning.
				e.Cancel = !tabbedColorPicker.IsColorSelected;
			}
		}

		protected override void OnClosed(EventArgs e)
		{
			base.OnClosed(e);
			// The setting is saved on every close, including Cancel.
			Settings.Default.LastCheckStatus_Add2Favorite = chkAddToFavorites.Checked;
			Settings.Default.Save();
		}

		private void SetupVisibilityOfOptionialControls(bool showAddToFavoritesCheckBox, bool showImportExportButtons)
		{
			chkAddToFavorites.Visible = showAddToFavoritesCheckBox;
			buttonImport.Visible = buttonExport.Visible = showImportExportButtons;
		}

		/// <summary>
		/// Runs before the OK DialogResult closes the form; returning early only skips adding, and
		/// OnClosing decides whether the dialog stays open.
		/// </summary>
		private void BtnOkClick(object sender, EventArgs e)
		{
			if (!tabbedColorPicker.IsColorSelected)
			{
				MessageBox.Show(Resources.NoColorSelected,
					Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			if (chkAddToFavorites.Visible && chkAddToFavorites.Enabled && chkAddToFavorites.Checked)
			{
				IColor colorToAdd = GetNewColor();
				tabbedColorPicker.Apply(colorToAdd);
				if (m_DataSource != null)
				{
					// Looks for a value-equal color and stops at the first match; answering Yes
					// adds the duplicate anyway.
					foreach (IColor item in m_DataSource)
					{
						if (item.AreValueEqual(colorToAdd))
						{
							if (MessageBox.Show(Resources.SameColorExists, Application.ProductName,
								MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
							{
								return;
							}
							break;
						}
					}
				}

				if (m_DataSource != null)
				{
					// The list passed to SetFavoritesList is a BindingList, so this Add raises
					// ListChanged and refreshes the export button.
					m_DataSource.Add(colorToAdd);
					tabbedColorPicker.ShowColorInColorPicker(colorToAdd);
				}
			}
		}

		private void EnableAddToFavoritesPanel()
		{
			panelAddToFavorites.Visible = true; 
			panelImportExport.Visible = false;
		}

		private void EnableImportExportPanel()
		{
			panelAddToFavorites.Visible = false;
			panelImportExport.Visible = true;
			UpdateExportButtonEnablement();
		}


		private void ButtonImportClick(object sender, EventArgs e)
		{
			// Imported colors are built with the dialog's color builder and go into the picker's
			// custom color list.
			new ColorHandlingUtils(m_ColorBuilder).ImportNewColors(m_ImportHandler, tabbedColorPicker.CustomColors);
		}

		private void ButtonExportClick(object sender, EventArgs e)
		{
			m_ExportHandler(tabbedColorPicker.CustomColors);
		}

		private void UpdateExportButtonEnablement()
		{
			// With zero custom colors, or with import disabled, export is disabled.
			buttonExport.Enabled = buttonImport.Enabled && tabbedColorPicker.CustomColors != null && tabbedColorPicker.CustomColors.Count > 0;
		}

		private void tabbedColorPicker_ColorSelected(object sender, EventArgs e)
		{
			// Treats a color chosen in the picker as an OK click, so it runs the same checks and
			// then closes the dialog.
			btnOk.PerformClick();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectNetColorDialog));
			this.btnOk = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.panelButtons = new System.Windows.Forms.Panel();
			this.panelImportExport = new System.Windows.Forms.Panel();
			this.buttonImport = new System.Windows.Forms.Button();
			this.buttonExport = new System.Windows.Forms.Button();
			this.panelAddToFavorites = new System.Windows.Forms.Panel();
			this.chkAddToFavorites = new System.Windows.Forms.CheckBox();
			this.tabbedColorPicker = new Vellalia.Drawing.Windows.Forms.TabbedColorPicker();
			this.panelButtons.SuspendLayout();
			this.panelImportExport.SuspendLayout();
			this.panelAddToFavorites.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnOk
			// 
			resources.ApplyResources(this.btnOk, "btnOk");
			this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOk.Name = "btnOk";
			this.btnOk.UseVisualStyleBackColor = true;
			this.btnOk.Click += new System.EventHandler(this.BtnOkClick);
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// panelButtons
			// 
			this.panelButtons.Controls.Add(this.btnOk);
			this.panelButtons.Controls.Add(this.btnCancel);
			this.panelButtons.Controls.Add(this.panelImportExport);
			this.panelButtons.Controls.Add(this.panelAddToFavorites);
			resources.ApplyResources(this.panelButtons, "panelButtons");
			this.panelButtons.Name = "panelButtons";
			// 
			// panelImportExport
			// 
			this.panelImportExport.Controls.Add(this.buttonImport);
			this.panelImportExport.Controls.Add(this.buttonExport);
			resources.ApplyResources(this.panelImportExport, "panelImportExport");
			this.panelImportExport.Name = "panelImportExport";
			// 
			// buttonImport
			// 
			resources.ApplyResources(this.buttonImport, "buttonImport");
			this.buttonImport.Name = "buttonImport";
			this.buttonImport.UseVisualStyleBackColor = true;
			this.buttonImport.Click += new System.EventHandler(this.ButtonImportClick);
			// 
			// buttonExport
			// 
			resources.ApplyResources(this.buttonExport, "buttonExport");
			this.buttonExport.Name = "buttonExport";
			this.buttonExport.UseVisualStyleBackColor = true;
			this.buttonExport.Click += new System.EventHandler(this.ButtonExportClick);
			// 
			// panelAddToFavorites
			// 
			this.panelAddToFavorites.Controls.Add(this.chkAddToFavorites);
			resources.ApplyResources(this.panelAddToFavorites, "panelAddToFavorites");
			this.panelAddToFavorites.Name = "panelAddToFavorites";
			// 
			// chkAddToFavorites
			// 
			resources.ApplyResources(this.chkAddToFavorites, "chkAddToFavorites");
			this.chkAddToFavorites.Name = "chkAddToFavorites";
			this.chkAddToFavorites.UseVisualStyleBackColor = true;
			// 
			// tabbedColorPicker
			// 
			resources.ApplyResources(this.tabbedColorPicker, "tabbedColorPicker");
			this.tabbedColorPicker.BackColor = System.Drawing.SystemColors.Control;
			this.tabbedColorPicker.ColorEditMode = Vellalia.Drawing.Windows.Forms.ColorEditMode.EditBrush;
			this.tabbedColorPicker.ColorListCaption = null;
			this.tabbedColorPicker.CurrentTabPage = Vellalia.Drawing.Windows.Forms.TabbedColorPickerTabPage.Standard;
			this.tabbedColorPicker.CustomColors = null;
			this.tabbedColorPicker.Name = "tabbedColorPicker";
			this.tabbedColorPicker.TransparentColorSupport = true;
			this.tabbedColorPicker.ColorSelected += new System.EventHandler(this.tabbedColorPicker_ColorSelected);
			// 
			// SelectNetColorDialog
			// 
			this.AcceptButton = this.btnOk;
			resources.ApplyResources(this, "$this");
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.Controls.Add(this.tabbedColorPicker);
			this.Controls.Add(this.panelButtons);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SelectNetColorDialog";
			this.panelButtons.ResumeLayout(false);
			this.panelImportExport.ResumeLayout(false);
			this.panelAddToFavorites.ResumeLayout(false);
			this.panelAddToFavorites.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#region ISelectNetColorDialog Member

		/// <summary>
		/// Explicit interface members forward to the Form's own ShowDialog and HelpRequested.
		/// </summary>
		DialogResult ISelectNetColorDialog.ShowDialog()
		{
			return this.ShowDialog();
		}

		event HelpEventHandler ISelectNetColorDialog.HelpRequested
		{
			add { HelpRequested += value; }
			remove { HelpRequested -= value; }
		}

		#endregion
		private IContainer components;
		private Button btnOk;
		private Button btnCancel;
		private TabbedColorPicker tabbedColorPicker;
		private Panel panelButtons;
		private CheckBox chkAddToFavorites;
		private Panel panelImportExport;
		private Panel panelAddToFavorites;
		private Button buttonImport;
		private Button buttonExport;
	}
}
