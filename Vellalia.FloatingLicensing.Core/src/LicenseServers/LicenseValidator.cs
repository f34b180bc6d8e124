/*
 * Watches the installed license from a one-shot timer that is re-armed after each successful
 * check. Each check reloads the license through the provider and compares it with the license
 * captured at start. Any difference, or any error while checking, sets Failed, logs the reason and
 * throws, and the timer is then not re-armed. LicenseServer reads Failed before each grant and
 * release.
 */
using System;
using System.Threading;
using Vellalia.FloatingLicensing.Core.ExternalReferences;
using Infralution.Licensing.Forms;
using log4net;

namespace Vellalia.FloatingLicensing.Core.LicenseServers
{
    /// <summary>
    /// Periodically checks if a license has been reinstalled or uninstalled.
    /// </summary>
    class LicenseValidator
    {
        private readonly int m_Interval;
        private Timer m_Timer;
        private bool m_Failed;

        public LicenseValidator(int interval)
        {
            m_Interval = interval;
        }

        internal bool Failed
        {
            get { return m_Failed; }
        }

        internal void Start(VellaliaAuthenticatedLicense license, VellaliaAuthenticatedLicenseProvider provider)
        {
            StartTimer(new LicenseAndProvider(license, provider));
        }

        private void StartTimer(LicenseAndProvider licenseAndProvider)
        {
            // A period of -1 turns off repeating, so the next check is scheduled only when
            // StartTimer is called again after a check passes.
            m_Timer = new Timer(Validate, licenseAndProvider, m_Interval, -1);
        }

        internal void Validate(object state)
        {
            try
            {
                var licenseAndServer = state as LicenseAndProvider;
                if (licenseAndServer == null)
                {
                    throw new ArgumentNullException("state");
                }

                AuthenticatedLicense currentLicense = licenseAndServer.Provider.GetLicense();
                // When no license was installed at start, only the appearance of one counts as a
                // failure; otherwise the check passes.
                if (licenseAndServer.License == null)
                {
                    if (currentLicense != null)
                    {
                        SignalFailureAndThrow("License has been installed.");
                    }
                    StartTimer(licenseAndServer);
                    return;
                }

                if (currentLicense == null)
                {
                    SignalFailureAndThrow("License has been uninstalled.");
                }

                // A license captured at start is compared on product info and status, and a change
                // in either is a failure.
                if (licenseAndServer.License.ProductInfo != currentLicense.ProductInfo)
                {
                    SignalFailureAndThrow("License content has changed.");
                }

                if (licenseAndServer.License.Status != currentLicense.Status)
                {
                    SignalFailureAndThrow("License state has changed.");
                }

                StartTimer(licenseAndServer);
            }
            catch (Exception ex)
            {
                // Failures raised inside the try also land here, so they are logged a second time
                // with the first exception's text appended.
                SignalFailureAndThrow(string.Format("Error validating license:{0}{1}", Environment.NewLine, ex));
            }
        }

        /// <summary>
        /// Once set, Failed stays true, because nothing in this class resets it.
        /// </summary>
        private void SignalFailureAndThrow(string message)
        {
            m_Failed = true;
            LogManager.GetLogger(GetType()).Error(message);
            throw new InvalidOperationException(message);
        }

        /// <summary>
        /// Carries the captured license and its provider as the timer state.
        /// </summary>
        internal class LicenseAndProvider
        {
            private readonly VellaliaAuthenticatedLicense m_License;
            private readonly VellaliaAuthenticatedLicenseProvider m_Provider;

            public LicenseAndProvider(VellaliaAuthenticatedLicense license, VellaliaAuthenticatedLicenseProvider provider)
            {
                m_License = license;
                m_Provider = provider;
            }

            public VellaliaAuthenticatedLicense License
            {
                get { return m_License; }
            }

            public VellaliaAuthenticatedLicenseProvider Provider
            {
                get { return m_Provider; }
            }
        }
    }
}
