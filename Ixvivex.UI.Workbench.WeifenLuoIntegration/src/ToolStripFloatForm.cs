/*
 * A Form that hosts a torn-off FloatToolStrip. The constructor attaches a Move handler that does
 * nothing.
 */
using System;
using System.Windows.Forms;

namespace Ixvivex.UI.Workbench.WeifenLuoIntegration
{
    /// <summary/>
    internal partial class ToolStripFloatForm : Form
    {
        /// <summary/>
        internal ToolStripFloatForm()
        {
            Move += FloatToolStripForm_Move;
        }
        
        /// <summary/>
        void FloatToolStripForm_Move(Object sender, EventArgs e)
        {}
    }
}
