/*
 * Returns whether a property descriptor passes and hands back an output descriptor.
 */
using System.ComponentModel;

namespace Ixvivex.UI.WinForms.DataBinding
{
    public interface IPropertyFilter
    {
        bool ApplyFilter(PropertyDescriptor input, out PropertyDescriptor output);
    }
}
