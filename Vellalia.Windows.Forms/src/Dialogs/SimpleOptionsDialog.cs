/*
 * Shows the public properties of any object in a PropertyGrid, with OK and Cancel buttons that
 * close the dialog with their DialogResult and also act as the form's AcceptButton and
 * CancelButton. The grid writes each edit straight into the passed object as the user makes it, so
 * the object is changed whichever button closes the dialog.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Vellalia.Windows.Forms.Dialogs
{
    public class SimpleOptionsDialog : Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private Container components = null;
        private PropertyGrid propertyGrid1;
        private Button btnCancel;
        private Button btnOk;

        public SimpleOptionsDialog(object options)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // The grid works on this object itself, not on a copy; Refresh redraws the grid for
            // the newly selected object.
            propertyGrid1.SelectedObject = options;
            propertyGrid1.Refresh();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing) 
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose (disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SimpleOptionsDialog));
            this.propertyGrid1 = new System.Windows.Forms.PropertyGrid();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // propertyGrid1
            // 
            resources.ApplyResources(this.propertyGrid1, "propertyGrid1");
            this.propertyGrid1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.propertyGrid1.HelpBackColor = System.Drawing.Color.WhiteSmoke;
            this.propertyGrid1.Name = "propertyGrid1";
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            // 
            // SimpleOptionsDialog
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.propertyGrid1);
            this.Name = "SimpleOptionsDialog";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
