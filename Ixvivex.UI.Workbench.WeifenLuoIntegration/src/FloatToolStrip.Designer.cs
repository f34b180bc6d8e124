using System.ComponentModel;

namespace Ixvivex.UI.Workbench.WeifenLuoIntegration
{
    partial class FloatToolStrip
    {
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // FloatToolStrip
            // 
            this.ResumeLayout(false);
        }
    }
}
