/*
 * A fixed-size Windows Forms dialog that hosts a SpecificationControl added by its caller. It
 * refuses to close while that control reports OK but its specification check fails.
 * InitializeComponent sets the size, icon and title and wires the FormClosing handler.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Vellalia.eSankey.Calculation.UI.Dialogs.Properties;
using Vellalia.eSankey.Calculation.Engine.Engine;

namespace Vellalia.eSankey.Calculation.UI.Dialogs
{
    public class EditProcessSpecification : Form
    {
        private IContainer components;

        public EditProcessSpecification()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns the first child that is a SpecificationControl, or null if there is none. Every
        /// child must be a UserControl, because the loop casts each one to that type.
        /// </summary>
        private SpecificationControl GetSpecificationControl()
        {
            SpecificationControl control = null;
            foreach (UserControl userControl in Controls)
            {
                if (userControl is SpecificationControl)
                {
                    control = userControl as SpecificationControl;
                    break;
                }
            }
            return control;
        }

        private void SpecificationDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            SpecificationControl control = GetSpecificationControl();
            if (control != null)
            {
                // Only an OK result is checked; any other result lets the dialog close. Setting
                // e.Cancel keeps the dialog open when the check fails.
                if (control.DialogResult == DialogResult.OK && !control.CheckSpecification())
                {
                    e.Cancel = true;
                }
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof (EditProcessSpecification));
            this.SuspendLayout();
            // 
            // SpecificationDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(769, 379);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EditProcessSpecification";
            this.ShowInTaskbar = false;
            this.Text = "Edit Process Specification";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SpecificationDialog_FormClosing);
            this.ResumeLayout(false);

        }

        #endregion

    }
}
