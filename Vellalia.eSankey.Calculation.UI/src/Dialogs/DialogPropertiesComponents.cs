/*
 * Opens a modal form around a components or properties panel and, when it closes with OK, replaces
 * the item's list with the panel's values. EditComponents first builds a LocalComponentCollection
 * by resolving each of the item's component ids through entries. EditProperties hands
 * item.Properties to the panel as it is. Both use Show, which builds a throwaway form with OK and
 * Cancel buttons and returns how it closed. On any other result the methods write nothing back to
 * the item.
 */
using System.Linq;
using System.Windows.Forms;
using Vellalia.eSankey.Calculation.DomainModel.Entries;
using Vellalia.eSankey.Calculation.DomainModel.Properties;
using Vellalia.eSankey.Calculation.UI.Entries;
using Vellalia.eSankey.Calculation.UI.ProcessSpecification;

namespace Vellalia.eSankey.Calculation.UI.Dialogs
{
    /// <summary>
    /// Edits the components or the local properties of an input or output item in a dialog; the
    /// item takes the edited lists only when the dialog closes with OK.
    /// </summary>
    public class DialogPropertiesComponents
    {
        public void EditComponents(IEntryCollectionWithMru entries, InOutItemModel item, IEntry entry)
        {
            var components = new LocalComponentCollection();
            foreach (var component in item.Components)
            {
                // A component whose id resolves to null is skipped, so it is missing from the
                // panel and, after OK, from the item as well.
                var material = entries[component.Id];
                if (material != null)
                {
                    components.Add(material, component.Value);
                }
            }
            var panel = new DefaultComponentsPanel { Dock = DockStyle.Fill };
            panel.InitPanel(entries, entry, components);
            if (Show(panel, "Components of " + entry.Name) == DialogResult.OK)
            {
                // EndEdit is called before the list is read, so whatever edit it finishes is part
                // of what gets copied back.
                panel.EndEdit();
                // The item's list is rebuilt rather than merged: components removed in the panel
                // disappear, and the order follows panel.Components.List.
                item.Components.Clear();
                foreach (var component in panel.Components.List)
                {
                    item.Components.Add(new ComponentItemModel(new EntryId(component.GUID), (double)component.Value));
                }
            }
        }

        public void EditProperties(IEntryCollection entries, PropertyCollection properties, InOutItemModel item, IEntry entry)
        {
            var panel = new DefaultPropertiesPanel { Dock = DockStyle.Fill };
            // Unlike components, the item's own property list goes to the panel, with properties
            // as the set of definitions to edit against.
            panel.InitPanel(entries, properties, entry, item.Properties);
            if (Show(panel, "Properties of " + entry.Name) == DialogResult.OK)
            {
                panel.EndEdit();
                item.Properties.Clear();
                foreach (var property in panel.Properties.List)
                {
                    item.Properties.Add(new PropertyItemModel(new PropertyId(property.GUID), (double)property.Value));
                }
            }
        }

        private static DialogResult Show(Control panel, string title)
        {
            // The form is created per call and disposed when the method returns.
            using (var form = new Form())
            {
                form.Text = title;
                form.ClientSize = new System.Drawing.Size(480, 320);
                form.StartPosition = FormStartPosition.CenterParent;
                form.ShowInTaskbar = false;
                form.MinimizeBox = false;
                form.MaximizeBox = false;
                // RightToLeft flow puts the first button added, Cancel, at the right edge, with OK
                // to its left.
                var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
                var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
                var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
                buttons.Controls.Add(cancel);
                buttons.Controls.Add(ok);
                // Enter clicks OK and Escape clicks Cancel. The DialogResult set on each button
                // closes the form with that result.
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                // The Fill panel is added before the bottom strip, so the strip keeps its 34
                // pixels at the bottom and the panel takes the rest.
                form.Controls.Add(panel);
                form.Controls.Add(buttons);
                return form.ShowDialog();
            }
        }
    }
}
