/*
 * Handles the CalculatedWithUnhandledErrors application event by recording a telemetry event that
 * carries its messages and then showing an error toast to the user.
 */
using Vellalia.eSankey.Calculation.UI.Advanced;
using Vellalia.eSankey.Calculation.UI.Properties;
using Vellalia.Core.Application.Handlers;
using Vellalia.Feedback.Telemetry;
using System;
using System.Collections.Generic;

namespace Vellalia.eSankey.Calculation.UI.Calculation
{
    [Core.IoC]
    class NotifyUserOnCalculatedWithUnhandledErrors : ApplicationEventConsumer<CalculatedWithUnhandledErrors>
    {
        private readonly IToasterService m_ToasterService;
        private readonly ITelemetryTracker m_TelemetryTracker;

        public NotifyUserOnCalculatedWithUnhandledErrors(IToasterService toasterService, ITelemetryTracker telemetryTracker)
        {
            m_ToasterService = toasterService;
            m_TelemetryTracker = telemetryTracker;
        }

        /// <summary>
        /// The event's messages go only to telemetry. The toast's title, text, mail address and
        /// subject all come from resources, and the text is formatted with Environment.NewLine as
        /// its single argument.
        /// </summary>
        protected override void Handle(CalculatedWithUnhandledErrors source)
        {
            m_TelemetryTracker.TrackEvent(
                "CalculatedWithUnhandledErrors",
                new Dictionary<string, string> { { "Messages", source.Messages } }
            );

            var config = new ToasterConfiguration
            {
                Title = Resources.UnhandledCalculationErrorCaption,
                Message = string.Format(Resources.UnhandledCalculationErrorText, Environment.NewLine),
                MailToAddress = Resources.UnhandledCalculationErrorMailToAddress,
                MailtoSubject = Resources.UnhandledCalculationErrorMailToSubject
            };
            m_ToasterService.ShowError(config);
        }
    }
}
