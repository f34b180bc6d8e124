using System;
using System.Windows.Forms;
using System.Drawing;
using Ixvivex.Core.Runtime.Filters;
using Ixvivex.Core.Runtime.Globalization;
using System.ComponentModel;

namespace Ixvivex.UI.Workbench
{
    /// <summary>
    /// This interface is used on the application side of each
    /// platform application to handle configuration of the Workbench.
    /// </summary>
    public interface IWorkbenchConfiguration
    {

        /// <summary>
        /// The TypeConverter is named by string, so renaming or moving that converter type breaks
        /// it silently at design time.
        /// </summary>
        [Category("Startup"), LocalizableDisplayName(typeof(Properties.Resources), "DisplayNameStartupPerspective")]
        [Description("This perspective is loaded during application startup.")]
        [DefaultValue("ixvivex.ui.workbench.startPerspective")]
        [TypeConverter("Ixvivex.UI.Workbench.Internal.PerspectiveIdToNameConverter, Ixvivex.UI.Workbench.Internal")]
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        String StartupPerspective { get; set; }

        /// <summary>
        /// Font for text display, kept with the other user settings in this interface.
        /// </summary>
        Font TextFont { get; set; }

        FormStartPosition WindowStartPosition { get; set; }

        FormWindowState WindowState { get; set; }

        /// <summary>
        /// Used together with WindowStartPosition, WindowState and WindowSize to restore the
        /// window.
        /// </summary>
        Point WindowPosition { get; set; }

        Size WindowSize { get; set; }

        string PageLayoutProviderId { get; set; }

        string ToolbarProviderId { get; set; }

        /// <summary>
        /// Get-only: callers change the filter set in place rather than replacing it.
        /// </summary>
        StringFilterSet PreferencePagesFilter { get; }

        string PreferencesNavigatorConfigurationId { get; set; }

        string PreferencesUserEditMode { get; set; }

        /// <summary>
        /// Returns TRUE if the application should show a Status Bar
        /// and FALSE if not.
        /// </summary>
        bool ShowStatusBar { get;  set; }
        
    }
}
