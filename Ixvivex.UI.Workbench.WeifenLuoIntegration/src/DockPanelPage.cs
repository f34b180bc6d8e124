/*
 * A ToolStripContainer that places a DockPanel in its content panel and keeps its four edge tool
 * strip panels in a map keyed by DockStyle. The constructor fills that map, sets up the dock panel
 * from the application settings and subscribes to setting changes, so the two docking flags follow
 * the settings later on. Configure attaches the page to a Form-based workbench window and hooks
 * that form's resize events, so the page can hide while the user drags the border. ContainedParts
 * walks the dock contents and the edge panels to report the view and toolbar parts they hold.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

using Ixvivex.Core.Runtime;
using Ixvivex.UI.Workbench.WeifenLuoIntegration.Properties;

using WeifenLuo.WinFormsUI.Docking;

namespace Ixvivex.UI.Workbench.WeifenLuoIntegration
{
    ///<summary/>
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Xml", Justification="XML is an accepted noun.")]
    internal sealed partial class DockPanelPage : ToolStripContainer, IPage, IConfigurable<IWorkbenchWindow>
    {
        ///<summary/>
        private readonly DockPanel                                  m_DockSpace = new DockPanel();

        ///<summary/>
        private readonly IDictionary<DockStyle, ToolStripPanel>     m_ToolbarContainers = new Dictionary<DockStyle, ToolStripPanel>();

        ///<summary/>
        public DockPanelPage()
        {
            // The name is taken from this.Name as it is when the constructor runs, so renaming the
            // page later does not rename the dock space.
            m_DockSpace.Name = this.Name + "_DockSpace";

            Initialize();
        }

        /// <summary/>
        [HierarchyDecorator("ixvivex.ui.workbench.weifenluoIntegration.hierarchy.dockPanel2IPage")]
        internal DockPanel DockSpace
        {
            get { return m_DockSpace; }
        }

        /// <summary/>
        [HierarchyDecorator("ixvivex.ui.workbench.weifenLuoIntegration.hierarchy.toolStripPanel2DockPanelPage")]
        internal IDictionary<DockStyle, ToolStripPanel> ToolbarContainers
        {
            get { return m_ToolbarContainers; }
        }

        /// <summary/>
        private void Initialize()
        {
            // Each edge gets exactly one key, and ContainedParts walks these values.
            // Dictionary.Add throws on a repeated key, so Initialize must run only once per
            // instance.
            m_ToolbarContainers.Add(DockStyle.Top, TopToolStripPanel);
            m_ToolbarContainers.Add(DockStyle.Right, RightToolStripPanel);
            m_ToolbarContainers.Add(DockStyle.Bottom, BottomToolStripPanel);
            m_ToolbarContainers.Add(DockStyle.Left, LeftToolStripPanel);

            // The page fills whatever parent it gets, which is the form set in Configure.
            this.Dock = DockStyle.Fill;
            // DockPanelSuite 3.x shows no dock panel without a theme.
            m_DockSpace.Theme = new DockPanelSuiteTheme.PlainTheme();
            m_DockSpace.DocumentStyle = DocumentStyle.DockingWindow;
            m_DockSpace.Dock = DockStyle.Fill;
            m_DockSpace.ShowDocumentIcon = true;
            // These are only the starting values. OnSettingsPropertyChanged copies the same two
            // settings again whenever they change.
            m_DockSpace.AllowEndUserDocking = Settings.Default.EnableDocking;
            m_DockSpace.AllowEndUserNestedDocking = Settings.Default.EnableNestedDocking;            

            // The dock panel fills the content panel, so the toolbars sit in the edge panels
            // around it.
            this.ContentPanel.Controls.Add(m_DockSpace);

            // Painting goes through a double buffer. Turning off ResizeRedraw stops the control
            // from being invalidated as a whole on every size change.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.ResizeRedraw, false);
            this.UpdateStyles();

            // Settings.Default is shared by the whole application, and this handler gives it a
            // reference to this page.
            Settings.Default.PropertyChanged += OnSettingsPropertyChanged;

            this.Show();
            this.ContentPanel.Show();
        }

        #region IPage Members

        /// <inheritdoc/>
        public ICollection<IWorkbenchPart> ContainedParts
        {
            get
            {
                // A new list is built on each read, so a caller that changes the returned
                // collection does not change the page.
                ICollection<IWorkbenchPart> containedParts = new List<IWorkbenchPart>();

                foreach (IDockContent content in DockSpace.Contents)
                {
                    // Only ViewDockContent entries add a part; any other IDockContent in the dock
                    // panel is skipped.
                    var dockContent = content as ViewDockContent;
                    if (dockContent != null)
                    {
                        containedParts.Add(dockContent.ViewPart);
                    }
                }
                // View parts come first, then toolbar parts in the order the dictionary enumerates
                // its edge panels.
                foreach (ToolStripPanel toolStripPanel in ToolbarContainers.Values)
                {
                    foreach (object control in toolStripPanel.Controls)
                    {
                        // Only DockToolStrip controls carry a toolbar part; a plain ToolStrip in
                        // an edge panel is skipped.
                        var toolStrip = control as DockToolStrip;
                        if (toolStrip != null)
                        {
                            containedParts.Add(toolStrip.ToolbarPart);
                        }
                    }
                }
                return containedParts;
            }
        }

        #endregion /* IPage Members */

        /// <summary/>
        private void OnParentFormResizeBegin(object sender, EventArgs e)
        {
            // When the setting is off, the page is hidden while the user drags the form border, so
            // its content is not laid out again at every step. OnParentFormResizeEnd resumes
            // layout and shows the page again.
            if (!Settings.Default.ShowPageContentOnResize)
            {
                this.SuspendLayout();
                this.Visible = false;
            }
        }

        /// <summary/>
        private void OnParentFormResizeEnd(object sender, EventArgs e)
        {
            if (!Settings.Default.ShowPageContentOnResize)
            {
                this.ResumeLayout();
                this.Visible = true;
            }
        }

        /// <summary/>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId="1", Justification="Settings are singleton!")]
        private void OnSettingsPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The cases must match the setting property names exactly; changes to any other
            // setting are ignored.
            switch (e.PropertyName)
            {
                case "EnableDocking":
                    m_DockSpace.AllowEndUserDocking = Settings.Default.EnableDocking;
                    break;
                case "EnableNestedDocking":
                    m_DockSpace.AllowEndUserNestedDocking = Settings.Default.EnableNestedDocking;
                    break;
                default:
                    break;
            }
        }

        #region IConfigurable<IWorkbenchWindow> Members

        /// <inheritdoc/>
        public void Configure(IWorkbenchWindow cfg)
        {
            // The page has to become a child control of the window, so only Form-based windows are
            // accepted. Any other window throws NotSupportedException.
            var form = cfg as Form;
            if (form == null)
            {
                throw new System.NotSupportedException("Only workbench windows are supported which are derived from Form.");
            }
            // The handlers are removed from the previous form first, so a page that is configured
            // again stops reacting to resizes of its old window.
            if (this.Parent != null && this.ParentForm != null)
            {
                this.ParentForm.ResizeBegin -= OnParentFormResizeBegin;
                this.ParentForm.ResizeEnd -= OnParentFormResizeEnd;
            }
            // Setting Parent moves the page into the new form's controls.
            this.Parent = form;
            form.ResizeBegin += OnParentFormResizeBegin;
            form.ResizeEnd += OnParentFormResizeEnd;
        }

        #endregion /* IConfigurable<IWorkbenchWindow> Members */
    }
}
