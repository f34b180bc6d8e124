/*
 * Wizard step derived from BaseStep whose constructor applies the resources stored for
 * BaseInteriorStep under "$this" and then sets its Name.
 */
using System.ComponentModel;

namespace Vellalia.Windows.Forms.Wizard
{
    public class BaseInteriorStep : BaseStep
    {
        private System.ComponentModel.IContainer components = null;

        public BaseInteriorStep()
        {
            InitializeComponent();
        }

       
        protected override void Dispose(bool disposing)
        {
            // Skips the container when disposing is false, since a finalizer must not touch other
            // managed objects.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BaseInteriorStep));
            this.SuspendLayout();
            resources.ApplyResources(this, "$this");
            this.Name = "BaseInteriorStep";
            this.ResumeLayout(false);
        }
    }
}
