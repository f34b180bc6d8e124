namespace Vellalia.Windows.Forms.PropertyEditor
{
    partial class PropertyEditor
    {
        private System.ComponentModel.IContainer components;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertyEditor));
            this.propertyGrid = new System.Windows.Forms.PropertyGrid();
            this.txtClassname = new System.Windows.Forms.TextBox();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.SuspendLayout();
            // 
            // propertyGrid
            // 
            resources.ApplyResources(this.propertyGrid, "propertyGrid");
            this.propertyGrid.Name = "propertyGrid";
            this.propertyGrid.PropertySort = System.Windows.Forms.PropertySort.NoSort;
            this.propertyGrid.SelectedObject = this.txtClassname;
            // 
            // txtClassname
            // 
            resources.ApplyResources(this.txtClassname, "txtClassname");
            this.txtClassname.Name = "txtClassname";
            this.txtClassname.ReadOnly = true;
            // 
            // toolTip
            // 
            this.toolTip.AutomaticDelay = 200;
            this.toolTip.AutoPopDelay = 8000;
            this.toolTip.InitialDelay = 200;
            this.toolTip.ReshowDelay = 40;
            this.toolTip.ToolTipTitle = "Full Class Name";
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            // 
            // PropertyEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.txtClassname);
            this.Controls.Add(this.propertyGrid);
            this.Name = "PropertyEditor";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.PropertyGrid propertyGrid;
        private System.Windows.Forms.TextBox txtClassname;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
    }
}
