using System.Windows.Forms;

namespace Ixvivex.UI.WinForms.Utilities.ComponentModel
{
    /// <summary>
    /// Replaces the collection form's property grid with an ExtendablePropertySpace that holds the
    /// grid above any extra controls, in the grid's former cell.
    /// </summary>
    public class ExtendableCollectionEditor : EditableCollectionEditor
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CollectionEditor">CollectionEditor</see> class using the specified data type for the collection.
        /// </summary>
        /// <param name="type">The data type of the collection for this editor to edit.</param>
        public ExtendableCollectionEditor(System.Type type)
          : base(type)
        {
        }
        /// <summary>
        /// Creates and configures the content of the collection edtior form.
        /// </summary>
        /// <param name="tlpLayout">The <see cref="System.Windows.Forms.TableLayoutPanel">TableLayoutPanel</see>
        /// that contains the GUI elements.</param>
        protected override void ConfigureCollectionFormContent(TableLayoutPanel tlpLayout)
        {
            // Read the grid's cell before it is removed, so the replacement space lands in the
            // same column and row.
            int gridColumn = tlpLayout.GetColumn(PropertyGrid);
            int gridRow = tlpLayout.GetRow(PropertyGrid);

            tlpLayout.Controls.Remove(PropertyGrid);
            // These indexes count positions after the grid has been removed, so changing the order
            // of removals shifts them and can break the Label casts.
            Label lPropertiesLabel = (Label)tlpLayout.Controls[2];
            ConfigurePropertiesLabel(lPropertiesLabel);

            Label lMembersLabel = (Label)tlpLayout.Controls[3];
            ConfigureMembersLabel(lMembersLabel);

            // Read both controls before removing either, because each removal shifts the later
            // indexes.
            Control members = tlpLayout.Controls[0];
            Control properties = tlpLayout.Controls[6];

            tlpLayout.Controls.Remove(members);
            tlpLayout.Controls.Remove(properties);

            ExtendablePropertySpace eps = new ExtendablePropertySpace();
            // The space takes the grid's old size and the grid gives up the extra area's height,
            // e.g. 300 high with 60 extra leaves 240 for the grid.
            eps.Size = PropertyGrid.Size;
            PropertyGrid.Height -= eps.GetAdditionalSpaceHeight();
            eps.Configure(PropertyGrid);

            foreach (Control control in GetAdditionalControls())
                eps.Configure(control);

            // Anchoring on all sides instead of docking lets the space resize with its table cell.
            eps.Dock = DockStyle.None;
            eps.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            tlpLayout.Controls.Add(eps, gridColumn, gridRow);
        }

        /// <summary>
        /// Configures the label that names the element list.
        /// </summary>
        /// <param name="membersLabel">The <see cref="System.Windows.Forms.Label">Label</see>
        /// that contains the name.</param>
        protected virtual void ConfigureMembersLabel(Label membersLabel)
        {
        }

        /// <summary>
        /// Configures the label that names the property grid.
        /// </summary>
        /// <param name="propertiesLabel">The <see cref="System.Windows.Forms.Label">Label</see>
        /// that contains the name.</param>
        protected virtual void ConfigurePropertiesLabel(Label propertiesLabel)
        {
        }

        /// <summary>
        /// Gets the array of controls that are added to the additional space of the property space.
        /// </summary>
        /// <returns>The array containing the additional controls.</returns>
        protected virtual Control[] GetAdditionalControls()
        {
            // An empty array leaves only the grid in the space.
            return new Control[] { };
        }
    }
}
