/*
 * On application start, turns automatic feedback for process operations back on and saves the
 * settings, but only if the reset setting was true when the subscription was made.
 */
using System;
using Vellalia.Core;
using Vellalia.Core.Application;
using Vellalia.eSankey.Calculation.UI.Properties;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification
{
    [IoC]
    public class ResetAutomaticFeedbackForProcessOperationsOnApplicationStart : IApplicationEventHandler<ApplicationStarted>
    {
        private IDisposable m_Subscription;

        public void SetSubscription(IObservable<ApplicationStarted> observable)
        {
            // The flag is read once here, so changing it later has no effect until the next
            // subscription.
            if (Settings.Default.ResetAutomaticFeedbackForProcessOperationsOnApplicationStart)
            {
                m_Subscription = observable.Subscribe(HandleEvent);
            }
        }

        private void HandleEvent(ApplicationStarted applicationStarted)
        {
            Settings.Default.AutomaticFeedbackForProcessOperations = true;
            Settings.Default.Save();
        }

        public void Dispose()
        {
            m_Subscription?.Dispose();
        }
    }
}
