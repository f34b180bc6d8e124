/*
 * Connects the feature rating dialog to user settings and telemetry. GetModel turns the
 * AutomaticFeedbackForProcessOperations setting, inverted, into DoNotAskAgain and adds a
 * remind-later command that dispatches an application event. Save writes the inverted flag back,
 * persists settings, then sends one telemetry event with the rating and any non-blank notes or
 * email.
 */
using System;
using System.Collections.Generic;
using Vellalia.Core;
using Vellalia.Core.Application;
using Vellalia.Feedback.Telemetry;
using Vellalia.Feedback.UI.FeatureRating;
using Vellalia.Feedback.UI.Telemetry;
using Prism.Commands;

namespace Vellalia.eSankey.Calculation.UI.Feedback
{
    [IoC]
    public class FeatureRatingService : IFeatureRatingService
    {
        readonly ITelemetryTracker m_TelemetryTracker;

        readonly IApplicationEventDispatcher m_ApplicationEventDispatcher;

        public FeatureRatingService(ITelemetryTracker telemetryTracker, IApplicationEventDispatcher applicationEventDispatcher)
        {
            if (telemetryTracker == null)
                throw new ArgumentNullException(nameof(telemetryTracker));
            if (applicationEventDispatcher == null)
                throw new ArgumentNullException(nameof(applicationEventDispatcher));

            m_TelemetryTracker = telemetryTracker;
            m_ApplicationEventDispatcher = applicationEventDispatcher;
        }

        public FeatureRatingModel GetModel()
        {
            // A new model is built on each call, so it reflects the setting as it stands at that
            // moment.
            return new FeatureRatingModel
            {
                DoNotAskAgain = !Properties.Settings.Default.AutomaticFeedbackForProcessOperations,
                RemindMeLater = new DelegateCommand(() =>
                {
                    m_ApplicationEventDispatcher.Dispatch(new FeatureRatingRemindMeLater());
                })
            };
        }

        public void Save(FeatureRatingModel model)
        {
            // The inversion means ticking "do not ask again" turns automatic feedback requests
            // off, and unticking it turns them back on.
            Properties.Settings.Default.AutomaticFeedbackForProcessOperations = !model.DoNotAskAgain;
            // Without this call, the changed setting lasts only for the current run.
            Properties.Settings.Default.Save();

            Track(model);
        }

        void Track(FeatureRatingModel model)
        {
            // Rating is always sent, as its ToString text.
            var data = new Dictionary<string, string>
            {
                { "Rating", model.Rating.ToString() },
            };

            var text = model.Notes;

            // Blank or whitespace-only notes and email are left out entirely rather than sent as
            // empty values.
            if (!string.IsNullOrWhiteSpace(text))
                data.Add("Text", text);

            var email = model.Email;

            if (!string.IsNullOrWhiteSpace(email))
                data.Add("Email", email);
            
            m_TelemetryTracker.TrackEvent("FeatureRatingRequest", data);
        }
    }
}
