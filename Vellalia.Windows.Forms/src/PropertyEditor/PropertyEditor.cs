/*
 * Shows one object in a property grid, with its type name in a text box and its full type name as
 * that box's tooltip. SelectedObject keeps all three in step.
 */
using System.Windows.Forms;
using Vellalia.Windows.Forms.Wizard.Settings;

namespace Vellalia.Windows.Forms.PropertyEditor
{
    public partial class PropertyEditor : UserControl
    {
        public PropertyEditor()
        {
            InitializeComponent();
            this.SelectedObject = null;
            // Only this constructor follows Global.CurrentChanged, so an editor built with a fixed
            // object keeps it until SelectedObject is set again.
            Vellalia.Windows.Forms.Global.CurrentChanged += OnCurrentChanged;
        }

        public PropertyEditor(object selectedObject)
        {
            InitializeComponent();
            this.SelectedObject = selectedObject;
        }

        public object SelectedObject
        {
            get { return propertyGrid.SelectedObject; }
            set 
            {
                propertyGrid.SelectedObject = value;
                if (value != null)
                {
                    txtClassname.Text = value.GetType().Name;
                    toolTip.SetToolTip(txtClassname, value.GetType().FullName);
                }
                else
                {
                    // A null object clears both the name and the tooltip, so neither keeps showing
                    // the type of an object no longer displayed.
                    txtClassname.Text = "";
                    toolTip.SetToolTip(txtClassname, "");
                }
            }
        }

        public void AddSelectedObject(object selectedObject)
        {
        }

        public void OnCurrentChanged(object sender, CurrentSettingChangedEventArgs e)
        {
            SelectedObject = e.Current;
        }
    }
}
