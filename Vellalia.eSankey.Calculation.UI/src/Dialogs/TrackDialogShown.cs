/*
 * Forwards each DialogShown event to telemetry as a page view. The dialog id becomes the page
 * name, sent together with the dialog's duration and result.
 */
using System;
using Vellalia.Core;
using Vellalia.eSankey.Calculation.UI.Advanced;
using Vellalia.Core.Application.Handlers;
using Vellalia.Feedback.Telemetry;

namespace Vellalia.eSankey.Calculation.UI.Dialogs
{
    [IoC]
    internal class TrackDialogShown :
                                        ApplicationEventConsumer<DialogShown>
    {
        private readonly ITelemetryTracker m_TelemetryTracker;
        public TrackDialogShown(ITelemetryTracker telemetryTracker)
        {
            // A null tracker is rejected at construction.
            if (telemetryTracker == null) throw new ArgumentNullException(nameof(telemetryTracker));
            m_TelemetryTracker = telemetryTracker;
        }

        protected override void Handle(DialogShown dialogShown)
        {
            m_TelemetryTracker.TrackPageView(dialogShown.Id.ToString(), dialogShown.Duration, dialogShown.Result);
        }
    }
}
