using System;
using System.Globalization;

using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Logging;
using Ixvivex.Core.Utilities;

namespace Ixvivex.UI.Workbench.Internal.Views {
    [ExtensionPoint("ixvivex.ui.workbench.internal.logViews", "ixvivex.ui.workbench.internal", Name = "Log Views")]
    [Ixvivex.Core.Runtime.CodeAnalysis.Experimental("Needs review and tests.")]
    internal sealed class LogViewController : IView {
        private readonly IExtensionRegistry m_ExtensionRegistry;
        private readonly ILogManager m_LogManager;
        private readonly ILogViewListener m_LogListener;
        private ILogView m_LogView;

        public LogViewController(IExtensionRegistry extensionRegistry, ILogManager logManager) {
            // Remember values
            m_ExtensionRegistry = extensionRegistry;
            // The controller keeps one listener for its whole lifetime; the log view is configured
            // with this same instance.
            m_LogManager = logManager;
            // Create log-view listener
            m_LogListener = new LogViewListener();
        }

        private void CreateLogViewController() {
            // The configuration XML must hold a property named "logViewId" whose value is the
            // extension id of the log view to build; any other name leaves no view created.
            string cfg = OwningViewPart.ConfigurationXml;
            if (String.IsNullOrEmpty(cfg)) {
                throw new InvalidOperationException("The configuration of LogViewAppender is null or empty!");
            }
            Property prop = new Property();
            XmlUtils.Deserialize(cfg, prop);
            //
            if (OwningViewPart.ConfigurationBag.ContainsKey("defaultLogger")) {
                // Applied to the listener here, although Configure(ILogViewListener) later
                // overwrites the name with the combo box selection.
                m_LogListener.Name = OwningViewPart.ConfigurationBag["defaultLogger"];
            }
            // The name attribute has to be "logViewId"
            if (prop.Name == "logViewId") {
                IExtension logViewExtension = m_ExtensionRegistry.GetExtension(prop.Value);
                // A cast failure while building or configuring is rethrown as
                // InvalidOperationException naming the configured property.
                try {
                    // Create log-view extension
                    m_LogView = logViewExtension.BuildTransient<ILogView>();
                    // Configure log-view with log-view listener
                    m_LogView.Configure(m_LogListener);
                    // Configure log-view with view configuration
                    m_LogView.Configure(this.OwningViewPart);
				} catch (InvalidCastException innerException) {
					// Consider ILogView instead of IView because IView is handled here as a constructor parameter
                    // and not a failure at all.
                    throw new InvalidOperationException(String.Format(CultureInfo.InvariantCulture, 
                        "The extension {0} doesn't implement ILogView and cannot be used to show log-messages.", prop),
                        innerException);
                }
            }
        }

        #region IView implementation

        public IViewPart OwningViewPart { get; private set; }

        public void Configure(IViewPart owningPart) {
            if (owningPart == null) {
                throw new ArgumentNullException("owningPart");
            }
            // The owning part may be set once only; a second call throws before the StateChanged
            // handler is attached again.
            if (OwningViewPart == null) {
                OwningViewPart = owningPart;
            } else {
                throw new WriteOnceViolatedException("OwningViewPart");
            }
            //The default implementation of method IView.Configure() already  
            //does the following things. Please read/update documentation, if
            //methods Configure() or ConfigureViewer() are overridden in the
            //subclasses.
            //1. Checks, if the paramenter owingViewPart is not null. 
            //2. Checks, if the ViewPart has been set before (only set it once). 
            //3. Attaches an event listener (ViewStateChanged) to the ViewPart.
            owningPart.StateChanged += this.ViewStateChanged;
        }
        private void ViewStateChanged(Object sender, WorkbenchPartStateChangedEventArgs e) {
            // Attach appender in all states from when the view is visible on until it will be invisible.
            if (e.NewState == WorkbenchPartState.Active || e.NewState == WorkbenchPartState.Activated) {
                // The listener is added on each transition to Active or Activated.
                m_LogManager.AddLogListener(m_LogListener);
            }
            // Remove appender in all states from when the view is not visible on until it is visible.
            if (e.NewState == WorkbenchPartState.Inactive || e.NewState == WorkbenchPartState.Deactivated) {
                m_LogManager.RemoveLogListener(m_LogListener);
                // Stored messages are dropped on deactivation, so a reactivated view starts empty.
                m_LogListener.Clear();
            }
        }

        // The Widget is used here, because the extension is
        // created within this class and it should only be done once (lazy
        // loaded).
        public System.Windows.Forms.Control Widget { 
            get {
                // Built lazily on first access. If the configuration does not name "logViewId",
                // m_LogView stays null, null is returned, and creation is tried again on the next
                // access.
                if (m_LogView == null) {
                    CreateLogViewController();
                }
                return (System.Windows.Forms.Control)m_LogView;
            }
        }

        #endregion
    }
}
