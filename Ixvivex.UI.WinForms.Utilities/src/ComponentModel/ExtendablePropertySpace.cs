using System.Windows.Forms;

namespace Ixvivex.UI.WinForms.Utilities.ComponentModel
{
    public partial class ExtendablePropertySpace : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExtendablePropertySpace">ExtendablePropertySpace</see>
        /// control.
        /// </summary>
        public ExtendablePropertySpace()
        {
            // Panel sizes and layout come from the resource file, so the additional space height
            // is fixed there.
            InitializeComponent();
        }

        /// <summary>
        /// Adds a <see cref="System.Windows.Forms.PropertyGrid">PropertyGrid</see>
        /// control to the space.
        /// </summary>
        /// <param name="propertyGrid">The <see cref="System.Windows.Forms.PropertyGrid">PropertyGrid</see>
        /// control to be added.</param>
        public void Configure(PropertyGrid propertyGrid)
        {
            // Fill makes the grid take the whole property panel, whatever size the caller gave it.
            propertyGrid.Dock = DockStyle.Fill;
            PropertySpace.Controls.Add(propertyGrid);
        }

        /// <summary>
        /// Adds an additional control to the space.
        /// </summary>
        /// <param name="control">The control to be added.</param>
        public void Configure(Control control)
        {
            // Dock and position are not changed here, so each control keeps its own layout
            // settings.
            AdditionalSpace.Controls.Add(control);
        }
        /// <summary>
        /// Returns the height of the additional space.
        /// </summary>
        /// <returns>The height of the additional space.</returns>
        public int GetAdditionalSpaceHeight()
        {
            // Callers subtract this from the grid height before adding the grid.
            return AdditionalSpace.Height;
        }
    }
}
