/*
 * Supplies the Windows Forms parts of the live link service. The constructor registers an Xls
 * extension configuration. Both editor factories return a new LiveLinkEditor, and feedback comes
 * from WinFormsFeedback. The change tracker trigger is built on the handle provider given to the
 * constructor.
 */
using Vellalia.Core.Logging;
using Vellalia.LiveLinks.Advanced;
using Vellalia.LiveLinks.Windows.Forms.Xls;

namespace Vellalia.LiveLinks.Windows.Forms
{
    public class DefaultLiveLinkServiceWinFormsConfiguration : LiveLinkServiceConfiguration
    {
        private readonly IHandleProvider m_HandleProvider;

        public DefaultLiveLinkServiceWinFormsConfiguration(IHandleProvider handleProvider)
        {
            m_HandleProvider = handleProvider;
            AddExtensionConfiguration(new XlsWindowsWinFormsLiveLinkExtensionConfiguration());
        }

        public override ILiveLinkPropertyEditor CreatePropertyEditor(ILog log, ILiveLinkService service)
        {
            return new LiveLinkEditor(log, service);
        }

        public override ILiveLinkEditor CreateEditor(ILog log, ILiveLinkService service)
        {
            return new LiveLinkEditor(log, service);
        }

        public override ILiveLinkFeedback CreateFeedback(ILog log)
        {
            return new WinFormsFeedback(log);
        }

        /// <summary>
        /// True here goes with CreateExternalChangeTrackerTrigger below, which uses the handle
        /// provider kept from the constructor.
        /// </summary>
        public override bool SupportsExternalChangeTrackerTrigger => true;

        public override ITriggerExternalChangeTracker CreateExternalChangeTrackerTrigger()
        {
            return new WinFormsExternalChangeTrackerTrigger(m_HandleProvider);
        }
    }
}
