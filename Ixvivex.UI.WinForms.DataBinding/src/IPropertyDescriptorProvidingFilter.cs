/*
 * Maps an input property descriptor to a custom descriptor; visible only within this assembly.
 */
using System.ComponentModel;

namespace Ixvivex.UI.WinForms.DataBinding
{
    internal interface IPropertyDescriptorProvidingFilter
    {
        PropertyDescriptor GetCustomDescriptor(PropertyDescriptor input);
    }
}
