namespace Ixvivex.UI.Workbench.WeifenLuoIntegration
{
    partial class DockToolStrip
    {
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // DockToolStrip
            // 
            this.ResumeLayout(false);
        }
    }
}
