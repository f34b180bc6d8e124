/*
 * Pastes a link from the clipboard into a target. The first provider that accepts the clipboard
 * content creates the link, the target validates its value, and then target and link are tied to
 * each other and Pasted is raised. A linkable with several targets lets the feedback pick one, and
 * a missing or declined choice ends in an aborted result. While a paste runs, result and progress
 * feedback are wired to this operation when the configuration asks for it, and unwired afterwards
 * even if the paste throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vellalia.Core.Logging;
using Vellalia.LiveLinks.Advanced;
using Vellalia.LiveLinks.Advanced.Internal;

namespace Vellalia.LiveLinks.Internal
{
    /// <summary>
    /// Creates a link from the clipboard through the first extension that understands its content
    /// and links it to a target.
    /// </summary>
    internal class PasteFromClipboard : LiveLinkOperation<ICreateLiveLinksFromClipboard>, IPasteFromClipboard
    {
        /// <summary>
        /// Called with true before a paste and with false after it, for result feedback and for
        /// progress feedback respectively.
        /// </summary>
        private readonly Action<ILiveLinkOperation, bool> m_WireResultFeedback;
        private readonly Action<ILiveLinkOperation, bool> m_WireProgressFeedback;
        private readonly ILiveLinkFeedback m_Feedback;
        private readonly LiveLinksOperationConfiguration m_Configuration;

        public PasteFromClipboard(ILog log, Action<ILiveLinkOperation, bool> wireResultFeedback,
            Action<ILiveLinkOperation, bool> wireProgressFeedback, ILiveLinkFeedback feedback,
            LiveLinksOperationConfiguration configuration)
            : base(log)
        {
            m_WireResultFeedback = wireResultFeedback;
            m_WireProgressFeedback = wireProgressFeedback;
            m_Feedback = feedback;
            m_Configuration = configuration;
        }

        public event EventHandler<LiveLinkPastedEventArgs> Pasted;

        public override string OperationDisplayText
        {
            get { return Messages.PasteFromClipboardOperation(); }
        }

        public bool CanHandleClipboardContent()
        {
            return Providers.Any(x => x.CanHandleClipboardContent());
        }

        public bool TryCreateLiveLinkFromClipboard(out ILiveLink liveLink, out string failureReason)
        {
            // When several providers accept the content, their order in Providers decides which
            // one creates the link.
            ICreateLiveLinksFromClipboard provider = Providers.FirstOrDefault(x => x.CanHandleClipboardContent());
            if (provider != null)
            {
                return provider.TryCreateLiveLinkFromClipboard(out liveLink, out failureReason);
            }

            liveLink = null;
            failureReason = Messages.CouldNotCreateLiveLinkFromClipboardDueToUnknownDataFormatDisplayText();
            return false;
        }

        /// <summary>
        /// One target is pasted to directly; among several the feedback lets the user choose.
        /// </summary>
        public ILiveLinkOperationResult Paste(ILiveLinkable target)
        {
            List<ILiveLinkTarget> targets = target.GetTargets().ToList();
            // With zero targets selected stays null; a choice declined through the feedback is
            // reset to null as well, so PasteTo returns an aborted result in both cases.
            ILiveLinkTarget selected = targets.Count == 1 ? targets[0] : null;
            if (targets.Count > 1 && !m_Feedback.SelectTargetForPaste(targets, out selected))
            {
                selected = null;
            }
            return Paste(selected);
        }

        /// <summary>
        /// The value must pass the target's validation before the target is linked.
        /// </summary>
        public ILiveLinkOperationResult Paste(ILiveLinkTarget target)
        {
            // Kept in a local, so the unwiring in finally matches the wiring even if the
            // configuration changes during the paste.
            bool showFeedback = m_Configuration.ShowOperationFeedback;
            if (showFeedback)
            {
                m_WireResultFeedback(this, true);
                m_WireProgressFeedback(this, true);
            }

            try
            {
                // No link exists before the clipboard is read, so Executing is raised with an
                // empty list.
                OnExecuting(new ILiveLink[0]);
                ILiveLinkOperationResult result = PasteTo(target);
                OnExecuted(result);
                return result;
            }
            finally
            {
                if (showFeedback)
                {
                    m_WireResultFeedback(this, false);
                    m_WireProgressFeedback(this, false);
                }
            }
        }

        private ILiveLinkOperationResult PasteTo(ILiveLinkTarget target)
        {
            if (target == null)
            {
                return LiveLinkOperationResult.CreateAborted(Messages.PasteAbortedDueToNoTarget());
            }

            if (!TryCreateLiveLinkFromClipboard(out ILiveLink link, out string failureReason))
            {
                return LiveLinkOperationResult.CreateFailure(Messages.PasteFromClipboardFailed(failureReason));
            }

            // The value is checked before anything is linked, so a rejected value leaves both the
            // target and the link untouched.
            if (!target.ValidateValue(link.Value, out string validationError))
            {
                return LiveLinkOperationResult.CreateFailure(link, validationError);
            }

            // Both sides are set: the target refers to the link and the link lists the target, and
            // only then is Pasted raised.
            target.Link = link;
            link.AddTarget(target);
            Pasted?.Invoke(this, new LiveLinkPastedEventArgs(link, target));
            return LiveLinkOperationResult.CreateSucceeded(link);
        }
    }
}
