namespace Ixvivex.UI.PropertyEditor.Internal
{
    internal partial class MultiEditableObjectPropertyEditor
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panelSelectMultiEditableObjectType;
        private System.Windows.Forms.Label labelEditType;
        private System.Windows.Forms.ComboBox comboBoxEditType;
        
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MultiEditableObjectPropertyEditor));
            this.panelSelectMultiEditableObjectType = new System.Windows.Forms.Panel();
            this.comboBoxEditType = new System.Windows.Forms.ComboBox();
            this.labelEditType = new System.Windows.Forms.Label();
            this.panelSelectMultiEditableObjectType.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelSelectMultiEditableObjectType
            // 
            resources.ApplyResources(this.panelSelectMultiEditableObjectType, "panelSelectMultiEditableObjectType");
            this.panelSelectMultiEditableObjectType.Controls.Add(this.comboBoxEditType);
            this.panelSelectMultiEditableObjectType.Controls.Add(this.labelEditType);
            this.panelSelectMultiEditableObjectType.Name = "panelSelectMultiEditableObjectType";
            // 
            // comboBoxEditType
            // 
            resources.ApplyResources(this.comboBoxEditType, "comboBoxEditType");
            this.comboBoxEditType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxEditType.FormattingEnabled = true;
            this.comboBoxEditType.Name = "comboBoxEditType";
            this.comboBoxEditType.SelectedIndexChanged += new System.EventHandler(this.UpdatePropertyEditor);
            // 
            // labelEditType
            // 
            resources.ApplyResources(this.labelEditType, "labelEditType");
            this.labelEditType.Name = "labelEditType";

            //
            // MultiEditableObjectPropertyEditor
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.panelSelectMultiEditableObjectType);
            this.Name = "MultiEditableObjectPropertyEditor";
            this.PropertySorting = System.Windows.Forms.PropertySort.NoSort;

            this.Controls.SetChildIndex(this.panelSelectMultiEditableObjectType, 0);
            this.panelSelectMultiEditableObjectType.ResumeLayout(false);
            this.panelSelectMultiEditableObjectType.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
