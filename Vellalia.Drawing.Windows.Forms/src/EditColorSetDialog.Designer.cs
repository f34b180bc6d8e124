namespace Vellalia.Drawing.Windows.Forms
{
    partial class EditColorSetDialog
    {
        /// <summary>
        /// Designer-Variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private Vellalia.Drawing.Windows.Forms.ColorListBox colorListBox;
        private System.Windows.Forms.Label lblList;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnDelete;
        private TabbedColorPicker tabbedColorPicker;
        private System.Windows.Forms.Button btnReplace;
        private System.Windows.Forms.Panel panBottom;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Panel panColor;
        private System.Windows.Forms.Panel panelColorSet;
        private System.Windows.Forms.Button btnDown;
        private System.Windows.Forms.Button btnUp;
        private System.Windows.Forms.Button btnHelp;
        private System.Windows.Forms.Button buttonClear;
        private System.Windows.Forms.Panel panelImportExport;
        private System.Windows.Forms.Button buttonImport;
        private System.Windows.Forms.Button buttonExport;
        private System.Windows.Forms.CheckBox chkAddToFavorites;
        private System.Windows.Forms.Button buttonExportPalette;
        private System.Windows.Forms.Button buttonImportPalette;
        private System.Windows.Forms.Panel panelButtons;

        /// <summary>
        /// Clean up any resources that are being used.
        /// </summary>
        /// <param name="disposing">
        /// true if managed resources should be disposed, otherwise false.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Required method for designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditColorSetDialog));
            this.lblList = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnReplace = new System.Windows.Forms.Button();
            this.panBottom = new System.Windows.Forms.Panel();
            this.btnHelp = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.panColor = new System.Windows.Forms.Panel();
            this.tabbedColorPicker = new Vellalia.Drawing.Windows.Forms.TabbedColorPicker();
            this.panelImportExport = new System.Windows.Forms.Panel();
            this.chkAddToFavorites = new System.Windows.Forms.CheckBox();
            this.buttonImport = new System.Windows.Forms.Button();
            this.buttonExport = new System.Windows.Forms.Button();
            this.panelColorSet = new System.Windows.Forms.Panel();
            this.buttonExportPalette = new System.Windows.Forms.Button();
            this.buttonImportPalette = new System.Windows.Forms.Button();
            this.buttonClear = new System.Windows.Forms.Button();
            this.btnDown = new System.Windows.Forms.Button();
            this.btnUp = new System.Windows.Forms.Button();
            this.colorListBox = new Vellalia.Drawing.Windows.Forms.ColorListBox(this.components);
            this.panelButtons = new System.Windows.Forms.Panel();
            this.panBottom.SuspendLayout();
            this.panColor.SuspendLayout();
            this.panelImportExport.SuspendLayout();
            this.panelColorSet.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblList
            // 
            resources.ApplyResources(this.lblList, "lblList");
            this.lblList.Name = "lblList";
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.BtnCloseClick);
            // 
            // btnAdd
            // 
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.Image = global::Vellalia.Drawing.Windows.Forms.Properties.Resources.AddItemToList;
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.BtnAddClick);
            // 
            // btnDelete
            // 
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.BtnDeleteClick);
            // 
            // btnReplace
            // 
            resources.ApplyResources(this.btnReplace, "btnReplace");
            this.btnReplace.Image = global::Vellalia.Drawing.Windows.Forms.Properties.Resources.ReplaceItemInList;
            this.btnReplace.Name = "btnReplace";
            this.btnReplace.UseVisualStyleBackColor = true;
            this.btnReplace.Click += new System.EventHandler(this.BtnReplaceClick);
            // 
            // panBottom
            // 
            this.panBottom.Controls.Add(this.btnHelp);
            this.panBottom.Controls.Add(this.btnCancel);
            this.panBottom.Controls.Add(this.btnOK);
            resources.ApplyResources(this.panBottom, "panBottom");
            this.panBottom.Name = "panBottom";
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.BtnHelpClick);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // panColor
            // 
            this.panColor.Controls.Add(this.tabbedColorPicker);
            this.panColor.Controls.Add(this.panelImportExport);
            resources.ApplyResources(this.panColor, "panColor");
            this.panColor.Name = "panColor";
            // 
            // tabbedColorPicker
            // 
            resources.ApplyResources(this.tabbedColorPicker, "tabbedColorPicker");
            this.tabbedColorPicker.BackColor = System.Drawing.SystemColors.Control;
            this.tabbedColorPicker.ColorEditMode = Vellalia.Drawing.Windows.Forms.ColorEditMode.EditBrush;
            this.tabbedColorPicker.ColorListCaption = "Favorites";
            this.tabbedColorPicker.CurrentTabPage = Vellalia.Drawing.Windows.Forms.TabbedColorPickerTabPage.Standard;
            this.tabbedColorPicker.CustomColors = null;
            this.tabbedColorPicker.Name = "tabbedColorPicker";
            this.tabbedColorPicker.TransparentColorSupport = true;
            this.tabbedColorPicker.ColorSelected += new System.EventHandler(this.tabbedColorPicker_ColorSelected);
            this.tabbedColorPicker.TabPageChanged += new System.EventHandler(this.TabbedColorPickerTabPageChanged);
            // 
            // panelImportExport
            // 
            this.panelImportExport.Controls.Add(this.chkAddToFavorites);
            this.panelImportExport.Controls.Add(this.buttonImport);
            this.panelImportExport.Controls.Add(this.buttonExport);
            resources.ApplyResources(this.panelImportExport, "panelImportExport");
            this.panelImportExport.Name = "panelImportExport";
            // 
            // chkAddToFavorites
            // 
            resources.ApplyResources(this.chkAddToFavorites, "chkAddToFavorites");
            this.chkAddToFavorites.Name = "chkAddToFavorites";
            this.chkAddToFavorites.UseVisualStyleBackColor = true;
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
            // panelColorSet
            // 
            this.panelColorSet.Controls.Add(this.buttonExportPalette);
            this.panelColorSet.Controls.Add(this.buttonImportPalette);
            this.panelColorSet.Controls.Add(this.buttonClear);
            this.panelColorSet.Controls.Add(this.btnDown);
            this.panelColorSet.Controls.Add(this.btnDelete);
            this.panelColorSet.Controls.Add(this.lblList);
            this.panelColorSet.Controls.Add(this.btnUp);
            this.panelColorSet.Controls.Add(this.colorListBox);
            resources.ApplyResources(this.panelColorSet, "panelColorSet");
            this.panelColorSet.Name = "panelColorSet";
            // 
            // buttonExportPalette
            // 
            resources.ApplyResources(this.buttonExportPalette, "buttonExportPalette");
            this.buttonExportPalette.Name = "buttonExportPalette";
            this.buttonExportPalette.UseVisualStyleBackColor = true;
            this.buttonExportPalette.Click += new System.EventHandler(this.ButtonExportClick);
            // 
            // buttonImportPalette
            // 
            resources.ApplyResources(this.buttonImportPalette, "buttonImportPalette");
            this.buttonImportPalette.Name = "buttonImportPalette";
            this.buttonImportPalette.UseVisualStyleBackColor = true;
            this.buttonImportPalette.Click += new System.EventHandler(this.ButtonImportClick);
            // 
            // buttonClear
            // 
            resources.ApplyResources(this.buttonClear, "buttonClear");
            this.buttonClear.Name = "buttonClear";
            this.buttonClear.UseVisualStyleBackColor = true;
            this.buttonClear.Click += new System.EventHandler(this.ButtonClearClick);
            // 
            // btnDown
            // 
            resources.ApplyResources(this.btnDown, "btnDown");
            this.btnDown.Image = global::Vellalia.Drawing.Windows.Forms.Properties.Resources.ArrowDown;
            this.btnDown.Name = "btnDown";
            this.btnDown.UseVisualStyleBackColor = true;
            this.btnDown.Click += new System.EventHandler(this.BtnDownClick);
            // 
            // btnUp
            // 
            resources.ApplyResources(this.btnUp, "btnUp");
            this.btnUp.Image = global::Vellalia.Drawing.Windows.Forms.Properties.Resources.ArrowUp;
            this.btnUp.Name = "btnUp";
            this.btnUp.UseVisualStyleBackColor = true;
            this.btnUp.Click += new System.EventHandler(this.BtnUpClick);
            // 
            // colorListBox
            // 
            resources.ApplyResources(this.colorListBox, "colorListBox");
            this.colorListBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.colorListBox.DataSource = null;
            this.colorListBox.Name = "colorListBox";
            this.colorListBox.SelectedIndex = -1;
            this.colorListBox.SelectionMode = System.Windows.Forms.SelectionMode.One;
            this.colorListBox.SelectionChanged += new System.EventHandler(this.ColorListBoxSelectionChanged);
            this.colorListBox.EnabledChanged += new System.EventHandler(this.ColorListBoxEnabledChanged);
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.btnAdd);
            this.panelButtons.Controls.Add(this.btnReplace);
            resources.ApplyResources(this.panelButtons, "panelButtons");
            this.panelButtons.Name = "panelButtons";
            // 
            // EditColorSetDialog
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.panelColorSet);
            this.Controls.Add(this.panelButtons);
            this.Controls.Add(this.panColor);
            this.Controls.Add(this.panBottom);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EditColorSetDialog";
            this.panBottom.ResumeLayout(false);
            this.panColor.ResumeLayout(false);
            this.panColor.PerformLayout();
            this.panelImportExport.ResumeLayout(false);
            this.panelImportExport.PerformLayout();
            this.panelColorSet.ResumeLayout(false);
            this.panelColorSet.PerformLayout();
            this.panelButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion Vom Windows Form-Designer generierter Code
    }
}
