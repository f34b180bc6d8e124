using System.Windows.Forms;

namespace Ixvivex.UI.WinForms.Utilities
{
    /// <summary>
    /// The delegate to be sent to <see cref="System.Windows.Forms.Control.Invoke(System.Delegate)">Invoke(Delegate)</see>
    /// of the <see cref="System.Windows.Forms.Control">Control</see> class.
    /// </summary>
    public delegate void InvokeDelegate();
}
