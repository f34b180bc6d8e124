/*
 * A TypeConverter whose two overrides only delegate to the base class, so the property list and
 * its support flag are the same as the default converter returns.
 */
using System.ComponentModel;
using System.Windows.Forms;

using Ixvivex.UI.UA.Help.Contexts;

namespace Ixvivex.UI.WinForms.UA.Help
{
    public class HelpContextUITypeConverter : TypeConverter
    {
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, System.Attribute[] attributes)
        {
            return base.GetProperties(context, value, attributes);
        }

        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return base.GetPropertiesSupported(context);
        }
    }
}
