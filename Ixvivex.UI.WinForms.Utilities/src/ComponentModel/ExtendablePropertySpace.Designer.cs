namespace Ixvivex.UI.WinForms.Utilities.ComponentModel
{
    partial class ExtendablePropertySpace
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExtendablePropertySpace));
            this.PropertySpace = new System.Windows.Forms.Panel();
            this.AdditionalSpace = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // PropertySpace
            // 
            this.PropertySpace.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.PropertySpace, "PropertySpace");
            this.PropertySpace.Name = "PropertySpace";
            // 
            // AdditionalSpace
            // 
            this.AdditionalSpace.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.AdditionalSpace, "AdditionalSpace");
            this.AdditionalSpace.Name = "AdditionalSpace";
            // 
            // ExtendablePropertySpace
            // 
            this.Controls.Add(this.AdditionalSpace);
            this.Controls.Add(this.PropertySpace);
            this.Name = "ExtendablePropertySpace";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel PropertySpace;
        private System.Windows.Forms.Panel AdditionalSpace;
    }
}
