using System;

namespace Ixvivex.UI.Workbench.WeifenLuoIntegration
{
    /// <summary>
    /// The Ixvivex Core Workbench ToolbarPart generates a corresponding DockToolStrip using
    /// the DockToolStripFactory's .NET implementation of the abstract workbench template class.
    /// </summary>
    internal sealed partial class DockToolStrip : System.Windows.Forms.ToolStrip
    {
        /// <summary/>
        private IToolbarPart m_ToolbarPart;

        /// <summary/>
        public DockToolStrip()
        {

        }

        /// <summary/>
        public IToolbarPart ToolbarPart
        {
            get { return m_ToolbarPart; }
        }

        /// <summary/>
        public Area Area
        {
            // Throws if the strip has no parent; the parent's Tag is expected to hold an Area,
            // otherwise this is null.
            get { return this.Parent.Tag as Area; }
        }

        /// <summary/>
        public void Configure(IToolbarPart toolbarPart)
        {
            if (toolbarPart == null)
            {
                throw new ArgumentNullException();
            }
            // Write-once: the part links strip and toolbar both ways, so replacing it would leave
            // the old part pointing here.
            if (m_ToolbarPart != null)
            {
                throw new System.InvalidOperationException("Write-Once violation: DockToolStrip can't be reconfigured. Please make sure you only call Configure(...) once.");
            }
            m_ToolbarPart = toolbarPart;
        }
        
    }
}
