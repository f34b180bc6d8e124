/*
 * Panel with a docked header label. The label first names the application product, then may be
 * overwritten by a message that compares the running CLR version with four fixed versions.
 */
using System;
using System.Windows.Forms;
using Ixvivex.UI.Workbench.Internal.Properties;

namespace Ixvivex.UI.Workbench.Internal.Views
{
    /// <summary>
    /// Represents a Start Page. 
    /// Shows whether the installed .NET Framework 2.0 runtime is up to date.
    /// </summary>
    public class StartPageView : Panel
    {

        private Label header;

        #region Constructors and Destructors

        public StartPageView()
        {
            InitializeVisualComponents();
            // This call must follow InitializeVisualComponents, because it writes header.Text and
            // the label is created there.
            CheckFrameworkVersion();
        }

        #endregion Constructors and Destructors

        #region Methods

        private void CheckFrameworkVersion()
        {
            var RTMXPVersion = new Version(2, 0, 50727, 42);
            var RTMVistaVersion = new Version(2, 0, 50727, 312);
            var KBVersion = new Version(2, 0, 50727, 832);
            var SP1Version = new Version(2, 0, 50727, 1433);
            // Below the SP1 version the header gets an out-of-date message, with one extra line
            // when the version equals one of three exact builds. For example, 2.0.50727.312 adds
            // the Vista line and 2.0.50727.500 adds nothing. A version equal to SP1 gives the
            // up-to-date text; any higher version keeps the product header.
            if (Environment.Version < SP1Version)
            {
                header.Text = Properties.Resources.VersionNet2OutOfDateGetSP1;
                if (Environment.Version == RTMXPVersion)
                {
                    header.Text += string.Format(Properties.Resources.VersionNet2RTMOnWinXP, RTMXPVersion);
                }
                else if (Environment.Version == RTMVistaVersion)
                {
                    header.Text += string.Format(Properties.Resources.VersionNet2RTMOnWinVista, RTMVistaVersion);
                }
                else if (Environment.Version == KBVersion)
                {
                    header.Text += string.Format(Properties.Resources.VersionNet2KB, KBVersion);
                }
            }
            else if (Environment.Version == SP1Version)
            {
                header.Text = string.Format(Properties.Resources.VersionNet2UpToDate, SP1Version);
            }
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            ResumeLayout(false);
        }

        private void InitializeVisualComponents()
        {
            header = new Label();
            // Application.ProductName is placed into the resource format string, and this text
            // stays only when no version message replaces it.
            header.Text = string.Format(Properties.Resources.StartPageViewHeaderText, Application.ProductName);
            header.Dock = DockStyle.Top;

            Controls.Add(header);
        }

        #endregion Methods
        
    }
}
