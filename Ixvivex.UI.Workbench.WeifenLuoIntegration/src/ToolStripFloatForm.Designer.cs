using System.ComponentModel;

namespace Ixvivex.UI.Workbench.WeifenLuoIntegration
{
    partial class ToolStripFloatForm
    {
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ToolStripFloatForm));
            this.SuspendLayout();
            resources.ApplyResources(this, "$this");
            this.Name = "ToolStripFloatForm";
            this.ResumeLayout(false);
        }
    }
}
