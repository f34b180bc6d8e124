/*
 * Opens feedback dialogs through the dialog service. The two rating entry points differ only in
 * their flags: the automation variant shows the remind-later button and is not marked as requested
 * by the user, while the other hides the button and is marked as user-requested. A separate
 * handler listens for DialogShown events and shows a success toast only after the "FeatureRating"
 * dialog closes with a true result while automatic feedback is still enabled.
 */
using System;
using Vellalia.Core;
using Vellalia.Feedback.UI.FeatureRating;
using Vellalia.Feedback.UI.Telemetry;

namespace Vellalia.eSankey.Calculation.UI.Feedback
{
    [IoC]
    internal class FeedbackUserInterface : IFeedbackUserInterface
    {
        readonly IDialogService m_DialogService;

        readonly Func<FeatureRatingConfiguration, Vellalia.Feedback.UI.FeatureRating.FeatureRating> m_FeatureRatingDialogFactory;

        public FeedbackUserInterface(IDialogService dialogService, Func<FeatureRatingConfiguration, Vellalia.Feedback.UI.FeatureRating.FeatureRating> FeatureRatingDialogFactory)
        {
            if (dialogService == null)
                throw new ArgumentNullException(nameof(dialogService));

            m_DialogService = dialogService;
            m_FeatureRatingDialogFactory = FeatureRatingDialogFactory;
        }

        public void ShowOptions()
        {
            m_DialogService.ShowDialog(() => new TelemetryOptions());
        }

        public bool ShowRateFeatureWithAutomationOptions()
        {
            return ShowRateFeature(true, false);
        }

        public bool ShowRateFeatureWithoutAutomationOptions()
        {
            return ShowRateFeature(false, true);
        }

        bool ShowRateFeature(bool remindMeLaterButtonVisible, bool ratingRequestedByUser)
        {
            // The dialog is created through the factory inside the lambda, so the dialog service
            // decides when to build it. A null dialog result counts as false through
            // GetValueOrDefault.
            return m_DialogService.ShowDialog(()
                    => m_FeatureRatingDialogFactory(new FeatureRatingConfiguration(remindMeLaterButtonVisible, ratingRequestedByUser)))
                .GetValueOrDefault();
        }
    }

    [IoC]
    public class ShowToasterNotificationOnFeatureRatingDialogClose : ShowToasterNotificationApplicationEventHandler<Advanced.DialogShown>
    {
        /// <summary>
        /// Compared with each DialogShown.Id to pick out the feature rating dialog from all other
        /// dialogs.
        /// </summary>
        readonly Advanced.DialogId m_FeedbackRequestDialogId = new Advanced.DialogId("FeatureRating");

        public ShowToasterNotificationOnFeatureRatingDialogClose(IToasterService toasterService)
        : base(toasterService)
        {
        }

        protected override void Handle(Advanced.DialogShown dialogShown)
        {
            if (dialogShown.Id != m_FeedbackRequestDialogId)
                return;

            // A false or null result, such as a cancelled dialog, shows no toast.
            if (!dialogShown.Result.GetValueOrDefault())
                return;

            // The setting is read when the event is handled, after the dialog has closed, so it
            // reflects its state at that moment.
            if (!Properties.Settings.Default.AutomaticFeedbackForProcessOperations)
                return;

            var configuration = new Advanced.ToasterConfiguration
            {
                Title = Properties.Resources.FeatureRatingSuccessTitle,
                Message = Properties.Resources.FeatureRatingSuccessMessage,
            };

            ToasterService.ShowSuccess(configuration);
        }
    }
}
