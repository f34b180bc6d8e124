using System;
using System.Windows.Forms;

namespace Ixvivex.UI.Workbench
{
    /// <summary>
    /// Check SupportsStatusBar before relying on StatusBarEnabled.
    /// </summary>
    public interface IWorkbenchWindow
    {
        /// <summary>
        /// Returns TRUE if the UI implementation supports a registered
        /// <see cref="ModelBody.IStatusbarAreaPart">IToolbarPart</see>.
        /// </summary>
        bool SupportsStatusBar { get; }

        /// <summary>
        /// Enables or disables a status bar that may be attached to the
        /// workbench window. 
        /// </summary>
        bool StatusBarEnabled { get; set; }

        /// <summary>
        /// Typed as Object so the contract does not tie callers to a particular UI toolkit.
        /// </summary>
        Object Widget { get; }
    }
}
