using System.Collections;
using System.Windows.Forms.Design;

namespace Vellalia.Drawing.Windows.Forms
{
    /// <summary>
    /// Designer of <see cref="HatchStyleComboBox"/>: like the dash style designer, it keeps the
    /// generated list properties out of the form designer's code.
    /// </summary>
    internal class InternalHatchStyleComboBoxDesigner : ControlDesigner
    {
        /// <summary>
        /// These properties are hidden so the form designer does not write them into generated
        /// code.
        /// </summary>
        protected override void PostFilterProperties(IDictionary properties)
        {
            base.PostFilterProperties(properties);
            properties.Remove("Items");
            properties.Remove("DataSource");
            properties.Remove("ItemHeight");
            properties.Remove("SelectedValue");
        }
    }
}
