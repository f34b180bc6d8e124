/*
 * A ToolStrip that tears itself off into a floating window when it is pressed on its grip. It
 * moves into a new ToolStripFloatForm placed just off its current screen position, then disposes
 * the previous float form and raises Undocked. Presses anywhere else go to the base ToolStrip.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Ixvivex.UI.Workbench.WeifenLuoIntegration
{
    /// <summary>
    /// A tool strip that is torn off into a floating window when its grip is pressed.
    /// </summary>
    public partial class FloatToolStrip : System.Windows.Forms.ToolStrip 
    {

        /// <summary/>
        private Form floatForm;
    
        /// <summary/>
        public event EventHandler Undocked;

        ///<summary/>
        protected override void OnDragDrop(DragEventArgs e)
        {
            base.OnDragDrop(e);	
        }
		
        /// <summary/>
        protected override void OnMouseDown(MouseEventArgs args)
        {
            if(GripRectangle.Contains(args.Location))
            {
                // The float form is placed 5 pixels right of and below the strip's screen corner.
                // A strip at (100, 40) gives a form at (105, 45).
                Point position = this.PointToScreen(Point.Empty);
                Form previousForm = floatForm;
                floatForm = new ToolStripFloatForm();
                floatForm.StartPosition = FormStartPosition.Manual;
                // After an earlier tear-off, FindForm would return the old float form, which is
                // about to be disposed, so the owner is carried over from that form.
                floatForm.Owner = previousForm != null ? previousForm.Owner : this.FindForm();
                Point newLocationForm = position;
                newLocationForm.Offset(5, 5);
                floatForm.Location = newLocationForm;
                floatForm.Text = Text;
                floatForm.FormBorderStyle = FormBorderStyle.FixedToolWindow;
                floatForm.ClientSize = Size;
                // Adding the strip to the new form's Controls removes it from its old parent. The
                // strip is therefore out of the previous form before that form is disposed.
                floatForm.Controls.Add(this);
                floatForm.Show();
                if(previousForm != null)
                    previousForm.Dispose();
                if(Undocked != null)
                    Undocked(this, EventArgs.Empty);
            }
            else
            {
                base.OnMouseDown(args);
            }
        }
        
        /// <summary/>
        public Form FloatForm
        {
            get
            {
                return floatForm;
            }
        }
        
    }
}
