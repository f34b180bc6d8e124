/*
 * Hosts a view part's control in a dockable window. The constructor copies the part's name, id,
 * icon and close setting. Unless lazy, it also calls CreateAndApplyViewControl, which adds the
 * view control and a toolbar panel; with lazy set, that call is left to the caller. Key presses go
 * to the key binding service, and clicking a toolbar activates the window.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using Ixvivex.Core.Runtime;
using Ixvivex.UI;
using WeifenLuo.WinFormsUI.Docking;

namespace Ixvivex.UI.Workbench.WeifenLuoIntegration {
    internal class ViewDockContent : DockContent {
        /// <summary>
        /// Resource service for icons
        /// </summary>
        private readonly IIconResourceService m_IconResourceService;
        /// <summary>
        /// A KeyBindingService instance to provide the key bindings relying by this dialog
        /// </summary>
        private readonly IKeyBindingService m_KeyBindingService;
        /// <summary>
        /// The toolbar factory to instantiate toolbars
        /// </summary>
        private readonly IToolbarFactory m_ToolbarFactory;

        /// <summary>
        /// Toolstrip panel used to render toolstrips (toolbars)
        /// </summary>
        private ViewToolStripPanel m_ToolStripContainer;
        /// <summary>
        /// The shown view part
        /// </summary>
        private readonly IViewPart m_ViewPart;

        /// <summary>
        /// With lazy set, the window starts without the view control and toolbars until
        /// CreateAndApplyViewControl is called.
        /// </summary>
        public ViewDockContent(IViewPart viewPart, IPageLayoutProvider pageLayoutProvider, IIconResourceService iconResourceService, IKeyBindingService keyBindingService, IToolbarFactory toolbarFactory, bool lazy) {
            m_ViewPart = viewPart;
            m_IconResourceService = iconResourceService;
            m_KeyBindingService = keyBindingService;
            m_ToolbarFactory = toolbarFactory;

            // Text is the caption shown on the tab; Name holds the part's id for lookup by name.
            Text = viewPart.Name;
            Name = viewPart.Id;

            if(!string.IsNullOrEmpty(viewPart.IconId)) {
                // The icon is only loaded and shown when the part has an icon id; otherwise the
                // window keeps its default.
                Icon = m_IconResourceService.GetIcon(viewPart.IconId);
                ShowIcon = true;
            }
            if(!lazy) {
                CreateAndApplyViewControl();
            }
            // Hooked up in both the lazy and the eager case, so keys reach the binding service
            // before the view exists.
            KeyDown += HandleKeyInput;
            // A part that disables closing has its close button turned off and hidden.
            if(m_ViewPart.DisableClose) {
                CloseButton = false;
                CloseButtonVisible = false;
            }
        }

        protected ViewDockContent() {
        }

        private void HandleKeyInput(object sender, KeyEventArgs e) {
            m_KeyBindingService.HandleKeyEvent(e);
        }

        /// <summary>
        /// Instantiates the ViewPart's view, applies the ViewPart's Title 
        /// </summary>
        public void CreateAndApplyViewControl() {
            var control = m_ViewPart.Widget;
            if(control == null) {
                // A view part without a widget cannot be shown, so this stops with its id in the
                // message.
                throw new System.InvalidOperationException(string.Format("The ViewPart's '{0}' Control is null.", m_ViewPart.Id));
            }
            // The Contains check keeps a second call from adding the control and the
            // PropertyChanged handler twice.
            if(!Controls.Contains(control)) {
                control.Dock = DockStyle.Fill;
                SuspendLayout();
                Controls.Add(control);
                ResumeLayout(true);
                // Only parts that raise PropertyChanged keep the caption in step with later
                // renames.
                if(m_ViewPart is INotifyPropertyChanged) {
                    ((INotifyPropertyChanged) m_ViewPart).PropertyChanged += OnViewPartPropertyChanged;
                }
            }
            // Added after the Fill control; WinForms docks the last-added controls first, so this
            // panel takes the top strip and the view fills the rest.
            m_ToolStripContainer = new ViewToolStripPanel() {
                Dock = DockStyle.Top,
            };
            Controls.Add(m_ToolStripContainer);
            AttachToolbars();
        }

        private void AttachToolbars() {
            if(ViewPart.Toolbars.Count > 0) {
                foreach(IToolbarPart part in ViewPart.Toolbars) {
                    // A strip is only created for parts without a widget; null or empty strips are
                    // skipped and get no Click handler.
                    if(part.Widget == null) {
                        var toolstrip = m_ToolbarFactory.CreateToolStrip(part);
                        if(toolstrip == null || toolstrip.Items.Count == 0) {
                            continue;
                        }
                        // The grip is hidden and merging is turned off, so the strip stays fixed
                        // within the view.
                        toolstrip.GripStyle = ToolStripGripStyle.Hidden;
                        toolstrip.AllowMerge = false;

                        m_ToolStripContainer.Controls.Add(toolstrip);
                    }
                    // Also reached for parts that already had a widget, so those still get the
                    // Click handler.
                    Trace.Assert(part.Widget != null);
                    part.Widget.Click += OnToolbarClicked;
                }
            }
        }

        private void OnToolbarClicked(object sender, System.EventArgs e) {
            // Clicking any attached toolbar brings this window to the front.
            DockHandler.Activate();
        }

        private void ViewDockContent_Activated(object sender, System.EventArgs e) {
        }

        private void OnViewPartPropertyChanged(object sender, PropertyChangedEventArgs e) {
            // Only "Name" changes are tracked; any other property change is ignored.
            if(e.PropertyName == "Name") {
                Text = ViewPart.Name;
            }
        }

        /// <summary>
        /// The selected ViewPart
        /// </summary>
        public IViewPart ViewPart {
            get {
                return this.m_ViewPart;
            }
        }

        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new ComponentResourceManager(typeof(ViewDockContent));
            this.SuspendLayout();
            resources.ApplyResources(this, "$this");
            this.Name = "ViewDockContent";
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Exposes activation through the dock handler, as toolbar clicks do.
        /// </summary>
        public void Activate() {
            DockHandler.Activate();
        }
    }
}
