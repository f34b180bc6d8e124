/*
 * Updates a batch of live links one at a time against a single spreadsheet app that lasts for the
 * whole batch, so a workbook opened for one link is reused by later ones. Each link goes through
 * XlsUpdateLink. A failure raises DataProcessingFailed, whose handler picks abort, retry or
 * ignore, and DataProcessed reports each outcome. Missing files are corrected by FixResourceUrl,
 * which searches the configured paths and may ask the user. It caches each answer per original
 * filename for the batch.
 */
using System.Collections.Generic;
using System.IO;
using Vellalia.Core.Logging;
using Vellalia.LiveLinks.Advanced;
using Vellalia.LiveLinks.Utilities;
using System;

namespace Vellalia.LiveLinks.Xls.Internal
{
    internal class XlsUpdateLiveLinks : IUpdateLiveLinks
    {
        private readonly TryChangeResourceUrl m_TryChangeResourceUrl;
        private readonly ILiveLinkFeedback m_Feedback;
        private readonly ILog m_Log;
        private readonly IFileHandler m_FileHandler;
        /// <summary>
        /// Recreated by every Update. A null value records that no fix was found, so the search and
        /// the prompt run at most once per original filename per batch.
        /// </summary>
        private Dictionary<string, string> m_FixedFilenameOrNullByOriginalFilename;
        /// <summary>
        /// Set by Update and read by FixResourceUrl through XlsUpdateLink's callback.
        /// </summary>
        private LiveLinksOperationConfiguration m_Configuration;

        public XlsUpdateLiveLinks(ILog log, ILiveLinkFeedback feedback, TryChangeResourceUrl tryChangeResourceUrl,
            IFileHandler fileHandler)
        {
            m_Log = log;
            m_FileHandler = fileHandler;
            m_Feedback = feedback;
            m_TryChangeResourceUrl = tryChangeResourceUrl;
        }

        public event EventHandler<LiveLinkOperationDataProcessingFailedEventArgs> DataProcessingFailed;
        public event EventHandler<LiveLinkOperationDataProcessedEventArgs> DataProcessed;
        public event EventHandler<LiveLinkOperationExecutingEventArgs> Executing;
        public event EventHandler<LiveLinkOperationExecutedEventArgs> Executed;

        public ILiveLinkOperationResult Update(IEnumerable<ILiveLink> links, LiveLinksOperationConfiguration configuration)
        {
            m_Configuration = configuration;
            m_FixedFilenameOrNullByOriginalFilename = new Dictionary<string, string>();
            var results = new List<ILiveLinkOperationResult>();
            var abort = false;
            // The app, and with it every book it opened, is disposed when the loop ends, even if
            // an exception escapes.
            using (var app = CreateAppGuard())
            {
                // The explicit type in foreach casts each element, so a link that is not an
                // IManagedLiveLink throws InvalidCastException.
                foreach (IManagedLiveLink link in links)
                {
                    // After an abort, each remaining link gets an Aborted result without being
                    // read, so there is still one result per link.
                    if (abort)
                    {
                        results.Add(LiveLinkOperationResult.CreateAborted(link));
                        continue;
                    }

                    try
                    {
                        var result = UpdateLink(link, app, out abort);
                        results.Add(result);
                    }
                    catch (LiveLinkException ex)
                    {
                        // A LiveLinkException that escapes UpdateLink is recorded as a failure and
                        // stops the rest of the batch.
                        results.Add(LiveLinkOperationResult.CreateFailure(link, ex));
                        abort = true;
                    }
                }
            }

            // Example: no links give the "nothing to update" result, one link returns its own
            // result unwrapped, and three links give a composite of three.
            switch (results.Count)
            {
                case 0:
                    return LiveLinkOperationResult.NoLiveLinksToUpdateAvailable();
                case 1:
                    return results[0];
                default:
                    return LiveLinkOperationResult.CreateComposite(results);
            }
        }

        /// <summary>
        /// Virtual so a subclass can supply a different IXlsApp.
        /// </summary>
        protected virtual IXlsApp CreateAppGuard()
        {
            return new EPPlus.EPPlusApp(m_Log);
        }


        private ILiveLinkOperationResult UpdateLink(IManagedLiveLink link, IXlsApp app, out bool abort)
        {
            abort = false;

            ILiveLinkOperationResult result;
            bool retry;
            do
            {
                retry = false;
                // Each attempt builds a new XlsUpdateLink, so a retry sees the state and source
                // that the previous attempt wrote to the link.
                result = new XlsUpdateLink(app, link, FixResourceUrl).Update();
                if (result.Succeeded)
                {
                    OnDataProcessed(new LiveLinkOperationDataProcessedEventArgs(link, OperationDataProcessState.Succeeded));
                    // In a do-while, continue jumps to the condition, and retry is false, so the
                    // loop ends.
                    continue;
                }

                var args = new LiveLinkOperationDataProcessingFailedEventArgs(result);
                OnDataProcessingFailed(args);
                // The handler's choice is read back from the args after the event. A value not
                // listed here leaves retry false and returns the failure.
                switch (args.Request)
                {
                    case LiveLinkOperationFailedFeedbackResult.Abort:
                        abort = true;
                        OnDataProcessed(new LiveLinkOperationDataProcessedEventArgs(link,
                            OperationDataProcessState.Aborted));
                        break;
                    case LiveLinkOperationFailedFeedbackResult.Retry:
                        retry = true;
                        break;
                    case LiveLinkOperationFailedFeedbackResult.Ignore:
                        OnDataProcessed(new LiveLinkOperationDataProcessedEventArgs(link,
                            OperationDataProcessState.Skipped));
                        break;
                }
            } while (retry);

            return result;
        }

        private bool FixResourceUrl(LiveLinkSource original, out LiveLinkSource changed)
        {
            if (!m_Configuration.AutoCorrectResourceUrl)
            {
                changed = null;
                return false;
            }

            var originalFilename = original.ResourceUrl;
            string fixedFilename;
            // A cached null means an earlier search failed, so false comes back without searching
            // or prompting again.
            if (m_FixedFilenameOrNullByOriginalFilename.TryGetValue(originalFilename, out fixedFilename))
            {
                if (fixedFilename == null)
                {
                    changed = null;
                    return false;
                }

                changed = ((XlsSource) original).CloneForNewFilename(fixedFilename);
                return true;
            }

            // A rooted path to a file that exists needs no fix, and this outcome is not cached.
            if (m_FileHandler.FileExists(originalFilename) && m_FileHandler.IsPathRooted(originalFilename))
            {
                changed = null;
                return false;
            }

            string getName;
            // Example: ".\.\Book.xlsx" becomes "Book.xlsx" and ".\sub\Book.xlsx" keeps
            // "sub\Book.xlsx". Other paths keep only the file name, so "C:\Old\Book.xlsx" becomes
            // "Book.xlsx". A path ending in a separator yields an empty name and returns false
            // without caching.
            if (originalFilename.StartsWith(".\\"))
            {
                getName = originalFilename.Substring(2);
                while (getName.StartsWith(".\\"))
                {
                    getName = getName.Substring(2);
                }
            }
            else
                getName = Path.GetFileName(originalFilename);

            if (string.IsNullOrEmpty(getName))
            {
                changed = null;
                return false;
            }

            foreach (var searchPath in m_Configuration.GetResourceSearchPaths(LiveLinkSourceType.Xls))
            {
                // Each search path is made absolute against the current directory and mapped to
                // UNC form. The first path, in configuration order, that holds the file wins.
                fixedFilename = FileHelper.GetUNCPath(Path.Combine(Path.GetFullPath(searchPath), getName));
                if (!File.Exists(fixedFilename)) continue;

                m_FixedFilenameOrNullByOriginalFilename.Add(originalFilename, fixedFilename);
                changed = ((XlsSource) original).CloneForNewFilename(fixedFilename);
                return true;
            }

            // The user is asked only when feedback is enabled, and the conditions short-circuit. A
            // file the user picks is accepted only if it exists. Otherwise the method falls
            // through and changed is reset to null.
            if (m_Configuration.ShowOperationFeedback &&
                m_Feedback.AskIfToChangeResource(Messages.CannotUpdateLiveLink(),
                    Messages.Combine(Messages.FileDoesNotExist(originalFilename),
                        Messages.AskIfToSelectNewFile())) && m_TryChangeResourceUrl(m_Configuration, original, out changed)  && File.Exists(changed.ResourceUrl))
            {
                m_FixedFilenameOrNullByOriginalFilename.Add(originalFilename, changed.ResourceUrl);
                return true;
            }

            // The failure is cached so later links with this filename skip the search and the
            // prompt.
            m_FixedFilenameOrNullByOriginalFilename.Add(originalFilename, null);
            changed = null;
            return false;
        }

        private void OnDataProcessingFailed(LiveLinkOperationDataProcessingFailedEventArgs args)
        {
            // The handler is copied before the null check, so an unsubscribe between the check and
            // the call cannot leave it null.
            var hanlder = DataProcessingFailed;
            hanlder?.Invoke(this, args);
        }

        private void OnDataProcessed(LiveLinkOperationDataProcessedEventArgs args)
        {
            var handler = DataProcessed;
            handler?.Invoke(this, args);
        }

        public string OperationDisplayText => Messages.UpdateLiveLinksOperation();

        internal delegate bool TryChangeResourceUrl(LiveLinksOperationConfiguration configuration, LiveLinkSource original,
            out LiveLinkSource changed);
    }
}
