/*
 * Windows Forms variant of the spreadsheet extension. It turns on clipboard and resource-change
 * support and supplies the Windows Forms implementations of both. The log, feedback, file handler
 * and support address held by the base extension are passed along to them.
 */
namespace Vellalia.LiveLinks.Windows.Forms.Xls
{
    using Vellalia.Core.Logging;
    using Vellalia.LiveLinks;
    using Vellalia.LiveLinks.Advanced;
    using Vellalia.LiveLinks.Windows.Forms;
    using Vellalia.LiveLinks.Windows.Xls;

    internal class XlsWindowsWinFormsLiveLinkExtension : XlsWindowsExtension
    {
        public XlsWindowsWinFormsLiveLinkExtension(ILog log, ILiveLinkFeedback feedback, LiveLinkServiceConfiguration configuration, IFileHandler fileHandler, string supportAddress) : base(log, feedback, configuration, fileHandler, supportAddress)
        {
        }

        public override bool SupportsClipboard
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Builds a new handler on each call, using the given link factory.
        /// </summary>
        public override ICreateLiveLinksFromClipboard CreateClipboardSupport(ICreateLiveLinks createLinks)
        {
            return new XlsCreateLiveLinksFromClipboard(this.Log, this.Feedback, createLinks, FileHandler, SupportAddress);
        }

        public override bool SupportsChangeResource
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Returns a new editor on each call, sharing the extension's file handler.
        /// </summary>
        public override ILiveLinkResourceEditor CreateResourceChanger()
        {
            return new XlsWinFormsLiveLinkResourceEditorEditor(FileHandler);
        }
    }
}
