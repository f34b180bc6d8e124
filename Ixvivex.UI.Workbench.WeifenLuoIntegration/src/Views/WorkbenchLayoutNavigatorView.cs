using System.Drawing;
using System.Windows.Forms;
using Ixvivex.Core.Runtime;
using Ixvivex.UI.Navigator;

namespace Ixvivex.UI.Workbench.WeifenLuoIntegration.Views {
    /// <summary>
    /// View showing the current page's layout as a navigator tree below a "Page Layout" title.
    /// </summary>
    internal class WorkbenchLayoutNavigatorView : Panel, IView, INavigatorAware {
        /// <summary>
        /// The static, original name of the view
        /// </summary>
        public const string OriginalName = "Workbench Layout Navigator View";
        /// <summary>
        /// The page service
        /// </summary>
        private readonly IPageService m_PageSrv;
        /// <summary>
        /// The navigator factory to create native navigator instances
        /// </summary>
        private readonly INavigatorFactory m_NavigatorFactory;

        public WorkbenchLayoutNavigatorView(IPageService pageService, INavigatorFactory navigatorFactory) {
            m_PageSrv = pageService;
            m_NavigatorFactory = navigatorFactory;
            InitializeVisualElements();
        }

        private void InitializeVisualElements() {
            this.SuspendLayout();
            this.Size = new Size(360,500);
            // This configuration id must match a navigator configuration the factory knows.
            m_Navigator = m_NavigatorFactory.CreateNavigator("ixvivex.ui.workbench.weifenluoIntegration.navigator.configurations.workbenchLayoutNavigator");
            // Only the page current at construction is added as root; later page changes are not
            // tracked here.
            m_Navigator.AddRootElement(m_PageSrv.CurrentPage);
            // The factory's navigator must also be a Control, or this cast throws.
            Controls.Add((Control) m_Navigator);
            var title = new Label() {BackColor = SystemColors.ControlLightLight, Dock = DockStyle.Top, Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0))), Padding = new Padding(5), Text = "Page Layout", Height = 40};
            // The title is added after the navigator so it docks to the top first and the
            // navigator fills the space below it.
            Controls.Add(title);
            Dock = DockStyle.Fill;
            ResumeLayout(false);
        }
        
        #region Implementation of INavigatorAware
        /// <summary>
        /// The view's navigator
        /// </summary>
        public INavigator Navigator {
            get {
                return m_Navigator;
            }
        }
        /// <summary>
        /// The navigator
        /// </summary>
        private INavigator m_Navigator;
        #endregion
        #region Implementation of IView
        /// <summary>
        /// The view part we're belonging to.
        /// </summary>
        public IViewPart OwningViewPart {
            get;
            private set;
        }

        /// <summary>
        /// Configures the instance giving the view a possibility to know what it belongs to.
        /// </summary>
        /// <param name="owningPart">The <see cref="T:Ixvivex.UI.Workbench.IViewPart" /> the view belongs to</param>
        public void Configure(IViewPart owningPart) {
            // Write-once: a second call throws, so the navigator's selection provider is set
            // exactly once.
            if(OwningViewPart == null) {
                OwningViewPart = owningPart;
                m_Navigator.Configure(owningPart);
            } else {
                throw new WriteOnceViolatedException("OwningViewPart");
            }
        }

        /// <summary>
        /// The <see cref="T:System.Windows.Forms.Control" /> that is defining the visual appearence of the view
        /// </summary>
        public Control Widget {
            get {
                return this;
            }
        }
        #endregion

        private void InitializeComponent() {
            this.SuspendLayout();
            // 
            // WorkbenchLayoutNavigatorView
            // 
            this.ResumeLayout(false);
        }
    }
}
