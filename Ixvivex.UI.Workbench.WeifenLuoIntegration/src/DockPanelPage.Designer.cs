using System.ComponentModel;
using System.Windows.Forms;

namespace Ixvivex.UI.Workbench.WeifenLuoIntegration
{
    partial class DockPanelPage
    {
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DockPanelPage));
            this.SuspendLayout();
            // 
            // BottomToolStripPanel
            // 
            this.BottomToolStripPanel.Dock = (DockStyle)resources.GetObject("DockPanelPage.BottomToolStripPanel.Dock");
            this.BottomToolStripPanel.Location = (System.Drawing.Point)resources.GetObject("DockPanelPage.BottomToolStripPanel.Location");
            this.BottomToolStripPanel.Name = "";
            this.BottomToolStripPanel.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.BottomToolStripPanel.RowMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.BottomToolStripPanel.Size = (System.Drawing.Size)resources.GetObject("DockPanelPage.BottomToolStripPanel.Size");
            // 
            // ContentPanel
            // 
            this.ContentPanel.Size = (System.Drawing.Size)resources.GetObject("DockPanelPage.ContentPanel.Size");
            // 
            // LeftToolStripPanel
            // 
            this.LeftToolStripPanel.Dock = (DockStyle)resources.GetObject("DockPanelPage.LeftToolStripPanel.Dock");
            this.LeftToolStripPanel.Location = (System.Drawing.Point)resources.GetObject("DockPanelPage.LeftToolStripPanel.Location");
            this.LeftToolStripPanel.Name = "";
            this.LeftToolStripPanel.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.LeftToolStripPanel.RowMargin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.LeftToolStripPanel.Size = (System.Drawing.Size)resources.GetObject("DockPanelPage.LeftToolStripPanel.Size");
            // 
            // RightToolStripPanel
            // 
            this.RightToolStripPanel.Dock = (DockStyle)resources.GetObject("DockPanelPage.RightToolStripPanel.Dock");
            this.RightToolStripPanel.Location = (System.Drawing.Point)resources.GetObject("DockPanelPage.RightToolStripPanel.Location");
            this.RightToolStripPanel.Name = "";
            this.RightToolStripPanel.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.RightToolStripPanel.RowMargin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.RightToolStripPanel.Size = (System.Drawing.Size)resources.GetObject("DockPanelPage.RightToolStripPanel.Size");
            // 
            // TopToolStripPanel
            // 
            this.TopToolStripPanel.Dock = (DockStyle)resources.GetObject("DockPanelPage.TopToolStripPanel.Dock");
            this.TopToolStripPanel.Location = (System.Drawing.Point)resources.GetObject("DockPanelPage.TopToolStripPanel.Location");
            this.TopToolStripPanel.Name = "";
            this.TopToolStripPanel.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.TopToolStripPanel.RowMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.TopToolStripPanel.Size = (System.Drawing.Size)resources.GetObject("DockPanelPage.TopToolStripPanel.Size");

            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
