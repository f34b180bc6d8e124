/*
 * Adapts the help view to the workbench's IView contract. Configure binds the owning view part
 * once, takes the part's type id as the view Id, and reads two optional configuration entries.
 * When both entries are non-empty and a help manager exists, the view registers itself as a help
 * display for that context. It unregisters when its widget is disposed, and it shows
 * "defaultHelp.html" if that file resolves to an existing path.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Ixvivex.Core.Runtime;
using Ixvivex.UI.UA.Help;
using Ixvivex.UI.WinForms.UA.Help;

namespace Ixvivex.UI.Workbench.Internal.Views
{
    public class HelpViewView : HelpView, IView
    {
        private IViewPart m_OwningPart;
        private IContainer components;

        public HelpViewView()
        {
            InitializeComponent();
        }

        public HelpViewView(IIconResourceService iconResourceService, IStatusService statusServiceOrNull,
            ILogProvider logProviderOrNull, IHelpManager helpManagerOrNull)
            : base(iconResourceService, statusServiceOrNull, logProviderOrNull, helpManagerOrNull)
        {
            InitializeComponent();
        }

        #region IView Members
        #region IView Members
        public IViewPart OwningViewPart
        {
            get
            {
                return m_OwningPart;
            }
        }

        /// <summary>
        /// Write-once: a second call throws WriteOnceViolatedException, and Id is set only on the
        /// first call.
        /// </summary>
        public void Configure(IViewPart owningPart)
        {
            if (owningPart == null)
            {
                throw new ArgumentNullException("owningPart");
            }

            if (m_OwningPart == null)
            {
                m_OwningPart = owningPart;
                Id = m_OwningPart.TypeId;
            }
            else
            {
                throw new WriteOnceViolatedException("OwningViewPart");
            }

            // Ties unregistration to the lifetime of the widget.
            Widget.Disposed += WidgetDisposed;

            string helpContextId = string.Empty;
            if (OwningViewPart.ConfigurationBag.ContainsKey("helpContextId"))
            {
                helpContextId = OwningViewPart.ConfigurationBag["helpContextId"];
            }

            string helpExtensionId = string.Empty;
            if (OwningViewPart.ConfigurationBag.ContainsKey("helpPresenterExtensionId"))
            {
                helpExtensionId = OwningViewPart.ConfigurationBag["helpPresenterExtensionId"];
            }

            // Registration needs the help manager, the presenter extension id and the context id;
            // if any is missing or empty, the view still works but is not registered.
            if (HelpManagerOrNull != null && !string.IsNullOrEmpty(helpExtensionId) && !string.IsNullOrEmpty(helpContextId))
            {
                HelpManagerOrNull.RegisterHelpDisplay(new RegisterHelpDisplayRequest(helpContextId, helpExtensionId, Id, this));
            }

            // If the resolved file does not exist, nothing is displayed here.
            string absolutePath = ToAbsolutePath("defaultHelp.html");
            if (File.Exists(absolutePath))
            {
                DisplayDefaultHelp(absolutePath);
            }
        }

        private void WidgetDisposed(object sender, EventArgs e)
        {
            UnregisterHelpDisplay();
        }

        #endregion

        /// <summary>
        /// The explicit implementation returns the base view's widget.
        /// </summary>
        Control IView.Widget
        {
            get { return base.Widget; }
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(HelpViewView));
            SuspendLayout();
            // 
            // HelpViewView
            // 
            resources.ApplyResources(this, "$this");
            Name = "HelpViewView";
            ResumeLayout(false);
        }
    }
}
