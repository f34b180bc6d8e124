namespace Ixvivex.UI.Workbench.Internal.Dialogs {
    using System.ComponentModel;
    using System.Drawing;

    partial class PerspectiveDialogControl {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        void InitializeComponent() {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PerspectiveDialogControl));

            this.m_ListBoxPerspectives = new System.Windows.Forms.ListBox();
            this.m_ButtonApply = new System.Windows.Forms.Button();
            this.m_ButtonRemove = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.m_LabelName = new System.Windows.Forms.Label();
            this.m_TextBoxName = new System.Windows.Forms.TextBox();
            this.m_LabelDescription = new System.Windows.Forms.Label();
            this.m_TextBoxDescription = new System.Windows.Forms.TextBox();
            this.m_ButtonAdd = new System.Windows.Forms.Button();
            this.m_ButtonOverride = new System.Windows.Forms.Button();
            this.m_LabelWarning = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_ListBoxPerspectives
            // 
            this.m_ListBoxPerspectives.DisplayMember = "Name";
            resources.ApplyResources(this.m_ListBoxPerspectives, "m_ListBoxPerspectives");
            this.m_ListBoxPerspectives.FormattingEnabled = true;
            this.m_ListBoxPerspectives.Name = "m_ListBoxPerspectives";
            this.m_ListBoxPerspectives.ValueMember = "Name";
            this.m_ListBoxPerspectives.SelectedIndexChanged += new System.EventHandler(this.m_ListBoxPerspectives_SelectedIndexChanged);
            this.m_ListBoxPerspectives.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_ListBoxPerspectives_KeyDown);
            // 
            // m_ButtonApply
            // 
            resources.ApplyResources(this.m_ButtonApply, "m_ButtonApply");
            this.m_ButtonApply.Name = "m_ButtonApply";
            this.m_ButtonApply.UseVisualStyleBackColor = true;
            this.m_ButtonApply.Click += new System.EventHandler(this.m_ButtonApply_Click);
            // 
            // m_ButtonRemove
            // 
            resources.ApplyResources(this.m_ButtonRemove, "m_ButtonRemove");
            this.m_ButtonRemove.Name = "m_ButtonRemove";
            this.m_ButtonRemove.UseVisualStyleBackColor = true;
            this.m_ButtonRemove.Click += new System.EventHandler(this.m_ButtonRemove_Click);
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.m_ListBoxPerspectives);
            this.panel1.Name = "panel1";
            // 
            // m_LabelName
            // 
            resources.ApplyResources(this.m_LabelName, "m_LabelName");
            this.m_LabelName.Name = "m_LabelName";
            // 
            // m_TextBoxName
            // 
            resources.ApplyResources(this.m_TextBoxName, "m_TextBoxName");
            this.m_TextBoxName.Name = "m_TextBoxName";
            // 
            // m_LabelDescription
            // 
            resources.ApplyResources(this.m_LabelDescription, "m_LabelDescription");
            this.m_LabelDescription.Name = "m_LabelDescription";
            // 
            // m_TextBoxDescription
            // 
            resources.ApplyResources(this.m_TextBoxDescription, "m_TextBoxDescription");
            this.m_TextBoxDescription.Name = "m_TextBoxDescription";
            // 
            // m_ButtonAdd
            // 
            resources.ApplyResources(this.m_ButtonAdd, "m_ButtonAdd");
            this.m_ButtonAdd.Name = "m_ButtonAdd";
            this.m_ButtonAdd.UseVisualStyleBackColor = true;
            this.m_ButtonAdd.Click += new System.EventHandler(this.m_ButtonAdd_Click);
            // 
            // m_ButtonOverride
            // 
            resources.ApplyResources(this.m_ButtonOverride, "m_ButtonOverride");
            this.m_ButtonOverride.Name = "m_ButtonOverride";
            this.m_ButtonOverride.UseVisualStyleBackColor = true;
            this.m_ButtonOverride.Click += new System.EventHandler(this.m_ButtonOverride_Click);
            // 
            // m_LabelWarning
            // 
            resources.ApplyResources(this.m_LabelWarning, "m_LabelWarning");
            this.m_LabelWarning.ForeColor = System.Drawing.SystemColors.Highlight;
            this.m_LabelWarning.Name = "m_LabelWarning";
            // 
            // PerspectiveDialogControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_LabelWarning);
            this.Controls.Add(this.m_ButtonOverride);
            this.Controls.Add(this.m_ButtonAdd);
            this.Controls.Add(this.m_TextBoxDescription);
            this.Controls.Add(this.m_LabelDescription);
            this.Controls.Add(this.m_TextBoxName);
            this.Controls.Add(this.m_LabelName);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.m_ButtonRemove);
            this.Controls.Add(this.m_ButtonApply);
            this.Name = "PerspectiveDialogControl";
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.ListBox m_ListBoxPerspectives;
        private System.Windows.Forms.Button m_ButtonApply;
        private System.Windows.Forms.Button m_ButtonRemove;
        private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.Label m_LabelName;
    private System.Windows.Forms.TextBox m_TextBoxName;
    private System.Windows.Forms.Label m_LabelDescription;
    private System.Windows.Forms.TextBox m_TextBoxDescription;
        private System.Windows.Forms.Button m_ButtonAdd;
        private System.Windows.Forms.Button m_ButtonOverride;
        private System.Windows.Forms.Label m_LabelWarning;
    }
}
