using System.ComponentModel;
using System.Windows.Forms;

namespace Ixvivex.UI.WinForms.Internal.Progress
{
    partial class ProgressDialog
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if(disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProgressDialog));
            this.m_ProgressBar = new System.Windows.Forms.ProgressBar();
            this.m_StatusLabel = new System.Windows.Forms.Label();
            this.m_MessageLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_ProgressBar
            // 
            resources.ApplyResources(this.m_ProgressBar, "m_ProgressBar");
            this.m_ProgressBar.Name = "m_ProgressBar";
            // 
            // m_StatusLabel
            // 
            resources.ApplyResources(this.m_StatusLabel, "m_StatusLabel");
            this.m_StatusLabel.Name = "m_StatusLabel";
            // 
            // m_MessageLabel
            // 
            this.m_MessageLabel.AutoEllipsis = true;
            resources.ApplyResources(this.m_MessageLabel, "m_MessageLabel");
            this.m_MessageLabel.Name = "m_MessageLabel";
            // 
            // ProgressDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_MessageLabel);
            this.Controls.Add(this.m_StatusLabel);
            this.Controls.Add(this.m_ProgressBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProgressDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private ProgressBar m_ProgressBar;
        private Label m_StatusLabel;
        private Label m_MessageLabel;
    }
}
