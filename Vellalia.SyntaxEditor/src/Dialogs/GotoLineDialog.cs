/*
 * Shows a modal form that asks for a line number, labels the valid range from the document's line
 * count, and returns the parsed number through an out parameter along with the dialog result.
 */
using System.ComponentModel;
using System.Windows.Forms;

using Vellalia.SyntaxEditor.Properties;

namespace Vellalia.SyntaxEditor.Dialogs
{
    internal class GotoLineDialog : Form
    {
        public GotoLineDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// For 250 lines the label gains " (1 - 250)"; for an empty document it gains " (0 - 0)"
        /// and the box is prefilled with 0. The label text is appended to, not replaced.
        /// </summary>
        public DialogResult ExecuteDialog(int numberOfLines, out int lineNumber)
        {
            // this is for preventing errors when the document is empty
            if (numberOfLines == 0)
            {
                this.lblLineNumber.Text = this.lblLineNumber.Text + " (0 - 0)";
                this.txtLineNumber.Text = numberOfLines.ToString();
            }
            else
            {
                this.lblLineNumber.Text = string.Format("{0} (1 - {1})", this.lblLineNumber.Text, numberOfLines);
            }
            // Selecting the text lets typing overwrite the prefilled value.
            this.txtLineNumber.SelectAll();

            DialogResult result = this.ShowDialog();
            // lineNumber must be assigned on every path; a cancelled dialog yields 0, and text
            // that does not parse as an int yields 0 with an error message and a Cancel result.
            lineNumber = 0;
            if ((result == DialogResult.OK) &&
                (!int.TryParse(this.txtLineNumber.Text, out lineNumber)))
            {
                MessageBoxHelper.ShowMessageBox(MessageBoxResources.WrongValue,
                                     MessageBoxResources.Error,
                                     MessageBoxButtons.OK,
                                     MessageBoxIcon.Error);
                return DialogResult.Cancel;
            }
            return result;
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;
        private TextBox txtLineNumber;
        private Label lblLineNumber;
        private Button btnOk;
        private Button btnCancel;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GotoLineDialog));
            this.txtLineNumber = new System.Windows.Forms.TextBox();
            this.lblLineNumber = new System.Windows.Forms.Label();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // txtLineNumber
            // 
            resources.ApplyResources(this.txtLineNumber, "txtLineNumber");
            this.txtLineNumber.Name = "txtLineNumber";
            // 
            // lblLineNumber
            // 
            resources.ApplyResources(this.lblLineNumber, "lblLineNumber");
            this.lblLineNumber.Name = "lblLineNumber";
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // GotoLineDialog
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.lblLineNumber);
            this.Controls.Add(this.txtLineNumber);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GotoLineDialog";
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        #endregion
    }
}
