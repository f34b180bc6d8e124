using Vellalia.Core.Application;

namespace Vellalia.eSankey.Calculation.UI
{
    /// <summary>
    /// Occurs when the user interface has been initialized.
    /// </summary>
    public class UserInterfaceInitialized : ApplicationEvent
    {
    }
}
