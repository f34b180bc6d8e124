using System;
using System.Windows.Forms;

namespace Ixvivex.UI.WinForms.Utilities.Controls
{
    public partial class BindingDropDownList
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ComboBox m_ComboBox;
        private System.Windows.Forms.Label m_LabelName;

        private void OnSelectedIndexChanged(object sender, EventArgs e)
        {
            foreach (var binding in m_ComboBox.DataBindings)
            {
                ((Binding)binding).WriteValue();
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BindingDropDownList));
			this.m_LabelName = new System.Windows.Forms.Label();
			this.m_ComboBox = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// m_LabelName
			// 
			this.m_LabelName.AutoEllipsis = true;
			resources.ApplyResources(this.m_LabelName, "m_LabelName");
			this.m_LabelName.Name = "m_LabelName";
			// 
			// m_ComboBox
			// 
			resources.ApplyResources(this.m_ComboBox, "m_ComboBox");
			this.m_ComboBox.FormattingEnabled = true;
			this.m_ComboBox.Name = "m_ComboBox";
			this.m_ComboBox.SelectedIndexChanged += new System.EventHandler(this.OnSelectedIndexChanged);
			// 
			// BindingDropDownList
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.m_ComboBox);
			this.Controls.Add(this.m_LabelName);
			this.MinimumSize = new System.Drawing.Size(200, 20);
			this.Name = "BindingDropDownList";
			this.ResumeLayout(false);
			this.PerformLayout();

        }

        #endregion
    }
}
