/*
 * Supplies the Windows Xls updater with its Excel application object by calling a factory passed
 * in at construction. The base class does the update work, and each time it needs an app it gets
 * one from CreateAppGuard.
 */
using System;
using Vellalia.Core.Logging;
using Vellalia.LiveLinks.Advanced;
using Vellalia.LiveLinks.Windows.Xls.Internal.Interop;
using Vellalia.LiveLinks.Xls;
using Vellalia.LiveLinks.Xls.Internal;

namespace Vellalia.LiveLinks.Windows.Xls.Internal
{
    internal class XlsWindowsUpdateLinks : XlsUpdateLiveLinks
    {
        private readonly ILiveLinkFeedback m_Feedback;
        private readonly Func<ROTUsage, ILiveLinkFeedback, bool, IXlsApp> m_CreateAppGuard;

        public XlsWindowsUpdateLinks(ILog log, ILiveLinkFeedback feedback, Func<ROTUsage, ILiveLinkFeedback, bool, IXlsApp> createAppGuard, TryChangeResourceUrl tryChangeResourceUrl, IFileHandler fileHandler) :
            base(log, feedback, tryChangeResourceUrl, fileHandler)
        {
            m_Feedback = feedback;
            m_CreateAppGuard = createAppGuard;
        }

        protected override IXlsApp CreateAppGuard()
        {
            // Always asks for ROTUsage.IfAvailable with true as the third argument, reusing the
            // feedback given at construction.
            return m_CreateAppGuard(ROTUsage.IfAvailable, m_Feedback, true);
        }
    }


}
