/*
 * Chooses, for the Xls source type on Windows, between Excel interop and non-interop
 * implementations for updating links and opening resources. The choice is driven by the
 * InteropUsage value read once from the Xls extension configuration. None selects the non-interop
 * path and Only selects interop. OnlyIfAvailable and Smart probe XlsApp.IsAvailable each time an
 * updater or opener is created. The second class starts each distinct resource URL with
 * Process.Start and merges the outcomes for each link into one composite result.
 */
using System;
using System.Collections.Generic;
using Vellalia.Core.Logging;
using Vellalia.LiveLinks.Advanced;
using Vellalia.LiveLinks.Windows.Xls.Internal;
using Vellalia.LiveLinks.Windows.Xls.Internal.Interop;
using Vellalia.LiveLinks.Xls;
using Vellalia.LiveLinks.Xls.Internal;
using Application = Microsoft.Office.Interop.Excel.Application;

namespace Vellalia.LiveLinks.Windows.Xls
{
    internal class XlsWindowsExtension : XlsExtension
    {
        private readonly InteropUsage m_InteropUsage;

        public XlsWindowsExtension(ILog log, ILiveLinkFeedback feedback, LiveLinkServiceConfiguration configuration, IFileHandler fileHandler, string supportAddress)
            : base(log, feedback, configuration, fileHandler, supportAddress)
        {
            // Copied at construction, so later changes to the configuration object do not reach
            // this instance.
            m_InteropUsage = Configuration.GetExtensionConfiguration<XlsWindowsLiveLinkExtensionConfiguration>(LiveLinkSourceType.Xls).InteropUsage;
        }

        public override bool SupportsExternalChangeTracking
        {
            get
            {
                // Every value except None reports support without checking availability; an
                // unrecognized value throws.
                switch (m_InteropUsage)
                {
                    case InteropUsage.None:
                        return false;

                    case InteropUsage.Only:
                        return true;

                    case InteropUsage.OnlyIfAvailable:
                    case InteropUsage.Smart:
                        return true;

                    default:
                        throw new NotSupportedException($"InteropUsage value {m_InteropUsage} is not supported.");
                }
            }
        }

        public override ITrackExternalChanges CreateExternalChangeTracker()
        {
            // Creates the interop tracker whatever m_InteropUsage holds.
            return new Internal.Interop.XlsTrackExternalChanges(Log, true);
        }

        public override bool SupportsUpdate => true;
        public override bool SupportsCreateSource => true;
        public override bool SupportsDisplayResource => true;

        public override IUpdateLiveLinks CreateUpdater()
        {
            // InfragisticsApp ignores all three factory arguments and uses the log alone; the
            // interop factory forwards them, with null as its last argument.
            Func<ROTUsage, ILiveLinkFeedback, bool, IXlsApp> infragistics = (rotUsage, feedback, cacheDefinedNames) => new Internal.InfragisticsAdapter.InfragisticsApp(Log);

            Func<ROTUsage, ILiveLinkFeedback, bool, IXlsApp> interop = (rotUsage, feedback, cacheDefinedNames) => new Internal.Interop.XlsApp(Log, rotUsage, feedback, cacheDefinedNames, null);

            Func<ROTUsage, ILiveLinkFeedback, bool, IXlsApp> usedInterop;

            switch (m_InteropUsage)
            {
                case InteropUsage.None:
                    usedInterop = infragistics;
                    break;

                case InteropUsage.Only:
                    usedInterop = interop;
                    break;

                case InteropUsage.OnlyIfAvailable:
                    case InteropUsage.Smart:
                    // Availability is checked once per CreateUpdater call, fixing the factory for
                    // this updater. Example: Smart with IsAvailable false selects InfragisticsApp.
                    usedInterop = Internal.Interop.XlsApp.IsAvailable(Log) ? interop : infragistics;
                    break;

                default:
                    throw new NotSupportedException($"InteropUsage value {m_InteropUsage} is not supported.");
            }

            // TryEditResourceUrl is passed as the updater's TryChangeResourceUrl delegate.
            return new XlsWindowsUpdateLinks(Log, Feedback, usedInterop, TryEditResourceUrl, FileHandler);
        }

        private bool TryEditResourceUrl(LiveLinksOperationConfiguration configuration, LiveLinkSource original, out LiveLinkSource changed)
        {
            if (SupportsChangeResource)
            {
                // Returns true only when the editor succeeds and yields a non-empty ResourceUrl.
                // On a failed edit, changed keeps whatever the editor assigned.
                return CreateResourceChanger().Edit(Messages.ChangeResourceOperation(), configuration, original, out changed) && !string.IsNullOrEmpty(changed.ResourceUrl);
            }

            changed = null;
            return false;
        }

        public override IOpenLiveLinkResources CreateOpenResources()
        {
            IOpenLiveLinkResources openWithDefaultProgram = new OpenLiveLinkResourcesWithDefaultProgram(Log);
            IOpenLiveLinkResources openInInterop = new Internal.Interop.XlsOpenLiveLinkResources(Log, Feedback);

            IOpenLiveLinkResources usedOpen;
            // Same three-way choice as in CreateUpdater, with availability probed again here.
            switch (m_InteropUsage)
            {
                case InteropUsage.None:
                    usedOpen = openWithDefaultProgram;
                    break;

                case InteropUsage.Only:
                    usedOpen = openInInterop;
                    break;

                case InteropUsage.OnlyIfAvailable:
                case InteropUsage.Smart:
                    usedOpen = Internal.Interop.XlsApp.IsAvailable(Log) ? openInInterop : openWithDefaultProgram;
                    break;

                default:
                    throw new NotSupportedException($"InteropUsage value {m_InteropUsage} is not supported.");
            }

            return usedOpen;
        }

        public override ICreateLiveLinksFromClipboard CreateClipboardSupport(ICreateLiveLinks createLinks)
        {
            throw new NotSupportedException("Internal error: Extension does not support clipboard. Use SupportsClipboard to avoid this error.");
        }


    }
}

namespace Vellalia.LiveLinks.Windows.Xls.Internal
{
    public class OpenLiveLinkResourcesWithDefaultProgram : IOpenLiveLinkResources
    {
        private ILog Log => m_Log;

        private readonly ILog m_Log;

        public OpenLiveLinkResourcesWithDefaultProgram(ILog log)
        {
            m_Log = log;
        }

        public ILiveLinkOperationResult Open(IEnumerable<ILiveLink> links, NavigateTo navigateTo)
        {
            var results = new List<ILiveLinkOperationResult>();
            var openedFiles = new List<string>();

            foreach (var link in links)
            {
                // Example: for links to a.xls, a.xls and b.xls, the second a.xls link is skipped,
                // giving a composite of two opened and one skipped. URLs are compared as exact
                // strings.
                var filePath = link.Source.ResourceUrl;

                if (openedFiles.Contains(filePath))
                {
                    results.Add(LiveLinkOperationResult.CreateSkipped(link, Messages.FileWasAlreadyOpened()));
                }
                else
                {
                    results.Add(Open(link));
                    // Recorded even when opening failed, so later links to the same URL are
                    // skipped rather than tried again.
                    openedFiles.Add(filePath);
                }
            }

            return LiveLinkOperationResult.CreateComposite(results);
        }

        private ILiveLinkOperationResult Open(ILiveLink link)
        {
            try
            {
                // The resource URL is handed to Process.Start as is.
                System.Diagnostics.Process.Start(link.Source.ResourceUrl);
                return LiveLinkOperationResult.CreateSucceeded(link);
            }
            catch (Exception exception)
            {
                // Any exception is logged and becomes a failure result for this link, so the
                // remaining links are still processed.
                var text = Messages.UnableToOpenLiveLinkWithDefaultProgram(exception.Message);
                Log.Error<OpenLiveLinkResourcesWithDefaultProgram>(text, exception);
                return LiveLinkOperationResult.CreateFailure(link, text);
            }
        }

    }
}
