/*
 * Shows a ControlSettings object in a property grid for editing and calls its Save method when OK
 * is clicked.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Vellalia.SyntaxEditor.Settings;

namespace Vellalia.SyntaxEditor.Dialogs
{

    public class SettingsDialog : Form
    {
        /// <summary>
        /// The same instance the caller passed in, not a copy.
        /// </summary>
        private Vellalia.SyntaxEditor.Settings.ControlSettings settings;

        public SettingsDialog(ControlSettings settings)
        {
            this.InitializeComponent();

            this.settings = settings;
            this.InitializeSettings();
        }

        /// <summary>
        /// The OK button also carries DialogResult.OK, so the form closes after this handler saves.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            this.SaveSettings();
        }


        private void InitializeSettings()
        {
            // The grid edits this object in place, so changes reach the caller's settings as they
            // are made; Cancel skips only the Save call and does not undo them.
            this.propertyGrid1.SelectedObject = this.settings;
        }

        private void SaveSettings()
        {
            this.settings.Save();
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;
        private PropertyGrid propertyGrid1;
        private Button btnCancel;
        private Button btnOk;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsDialog));
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.propertyGrid1 = new System.Windows.Forms.PropertyGrid();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // propertyGrid1
            // 
            resources.ApplyResources(this.propertyGrid1, "propertyGrid1");
            this.propertyGrid1.Name = "propertyGrid1";
            // 
            // SettingsDialog
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.propertyGrid1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingsDialog";
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);

        }

        #endregion

        #endregion
    }

}
