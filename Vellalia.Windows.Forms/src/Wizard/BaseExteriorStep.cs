/*
 * Wizard step based on BaseStep that, on construction, applies the resources stored for its type
 * under the "$this" key and sets its Name.
 */
using System.ComponentModel;

namespace Vellalia.Windows.Forms.Wizard
{
    public class BaseExteriorStep : BaseStep
    {
        private System.ComponentModel.IContainer components = null;

        public BaseExteriorStep()
        {
            InitializeComponent();
        }
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on explicit disposal, never during
            // finalization, before the base class cleans up.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BaseExteriorStep));
            this.SuspendLayout();
            resources.ApplyResources(this, "$this");
            this.Name = "BaseExteriorStep";
            this.ResumeLayout(false);
        }
    }
}
