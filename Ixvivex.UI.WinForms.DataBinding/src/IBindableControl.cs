/*
 * Exposes a control's bound data as one readable, writable object.
 */
namespace Ixvivex.UI.WinForms.DataBinding
{
    public interface IBindableControl
    {
        object BoundData { get; set; }
    }
}
