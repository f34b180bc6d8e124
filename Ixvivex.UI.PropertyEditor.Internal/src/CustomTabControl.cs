using System.Drawing;
using System.Windows.Forms;

namespace Ixvivex.UI.PropertyEditor.Internal
{
    /// <summary>
    /// A special tab control that can hide its tab headers.
    /// It currently only hides the tab headers but thats ok for our current usage of the tab control!
    /// </summary>
    internal class CustomTabControl : TabControl
    {
        /// <summary>
        /// Gets or sets whether the TabHeaders are rendered.
        /// </summary>
        private bool m_HideTabHeader;
        [System.ComponentModel.DefaultValue(false)]
        public bool HideTabHeader
        {
            get
            {
                return m_HideTabHeader;
            }
            set
            {
                m_HideTabHeader = value;
                // Recreating the handle makes the native control rebuild and lay out again, so a
                // change of this flag shows at once rather than on the next layout pass.
                RecreateHandle();
            }
        }

        public override Rectangle DisplayRectangle
        {
            get
            {
                if(!HideTabHeader)
                {
                    return base.DisplayRectangle;
                }

                // With headers hidden, the page fills the whole client area from the top-left
                // corner, and no space is kept for the header strip.
                return new Rectangle(0, 0, Width, Height);
            }
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            ResumeLayout(false);

        }
    }
}
