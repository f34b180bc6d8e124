/*
 * Subscribes to dialog-shown and feature-rating remind-me-later events and keeps both
 * subscriptions so that Dispose can release them. On remind-me-later it turns automatic feedback
 * for process operations back on and sets the count of process-operation dialogs closed with OK to
 * 5.
 */
using System;
using Vellalia.Core;
using Vellalia.Core.Application;
using Vellalia.eSankey.Calculation.UI.Advanced;
using Vellalia.eSankey.Calculation.UI.Feedback;
using Vellalia.eSankey.Calculation.UI.Properties;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification
{
    [IoC]
    public class ShowFeatureRatingOnProcessOperationChanged : IApplicationEventHandler<DialogShown>, IApplicationEventHandler<FeatureRatingRemindMeLater>
    {
        internal const int ThresholdToDisplayFeedbackRequest = 10;
        private const int NewThresholdOnRemindMeLater = 5;
        private readonly IFeedbackUserInterface m_FeedbackUserInterface;
        private IDisposable m_SubscriptionDialogShown;
        private IDisposable m_SubscriptionFeatureRatingRemindMeLater;

        public ShowFeatureRatingOnProcessOperationChanged(IFeedbackUserInterface feedbackUserInterface)
        {
            m_FeedbackUserInterface = feedbackUserInterface;
        }

        public void SetSubscription(IObservable<DialogShown> observable)
        {
            m_SubscriptionDialogShown = observable.Subscribe(HandleEvent);
        }

        private void HandleEvent(DialogShown dialogShown)
        {

        }

        public void SetSubscription(IObservable<FeatureRatingRemindMeLater> observable)
        {
            m_SubscriptionFeatureRatingRemindMeLater = observable.Subscribe(HandleEvent);
        }

        private void HandleEvent(FeatureRatingRemindMeLater featureRatingRemindMeLater)
        {
            // Settings are saved only when the flag actually changes from false to true.
            if (!Settings.Default.AutomaticFeedbackForProcessOperations)
            {
                Settings.Default.AutomaticFeedbackForProcessOperations = true;
                Settings.Default.Save();
            }
            // The count is overwritten with 5 whatever its previous value, e.g. 12 or 0 both
            // become 5.
            Settings.Default.NumberOfProcessOperationDialogsClosedWithOk = NewThresholdOnRemindMeLater;
        }

        public void Dispose()
        {
            // Either subscription may be null if its SetSubscription overload was never called.
            m_SubscriptionDialogShown?.Dispose();
            m_SubscriptionFeatureRatingRemindMeLater?.Dispose();
        }
    }
}
