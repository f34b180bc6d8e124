using System.ComponentModel;
using System.Windows.Forms;

namespace Ixvivex.UI.Workbench.WeifenLuoIntegration
{
    partial class DummyDockContent
    {
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DummyDockContent));
            this.SuspendLayout();
            resources.ApplyResources(this, "$this");
            this.Name = "DummyDockContent";
            this.ResumeLayout(false);
        }
    }
}
