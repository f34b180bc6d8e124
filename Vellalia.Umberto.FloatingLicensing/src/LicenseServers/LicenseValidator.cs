/*
 * Rechecks the installed license on a timer and records a failure that LicenseServer checks before
 * each request. The timer fires once, and Validate restarts it only after every check passes, so
 * checks never overlap and they stop after the first failure. Each run reads the license again
 * from the provider and compares whether one is installed, its product info and its status with
 * the license captured at start.
 */
using System;
using System.Threading;
using Vellalia.Umberto.FloatingLicensing.ExternalReferences;
using Infralution.Licensing.Forms;
using log4net;

namespace Vellalia.Umberto.FloatingLicensing.LicenseServers
{
    internal class LicenseValidator
    {
        private readonly int m_Interval;
        private bool m_Failed;
        private Timer m_Timer;

        public LicenseValidator(int interval)
        {
            m_Interval = interval;
        }

        internal bool Failed
        {
            get { return m_Failed; }
        }

        internal void Start(UmbertoAuthenticatedLicense license, VellaliaAuthenticatedLicenseProvider provider)
        {
            StartTimer(new LicenseAndProvider(license, provider));
        }

        private void StartTimer(LicenseAndProvider licenseAndProvider)
        {
            // A due time of m_Interval and a period of -1 make the timer fire once. The field
            // keeps a reference, so the timer is not collected before it fires.
            m_Timer = new Timer(Validate, licenseAndProvider, m_Interval, -1);
        }

        internal void Validate(object state)
        {
            try
            {
                LicenseAndProvider licenseAndProvider = state as LicenseAndProvider;
                if (licenseAndProvider == null) throw new ArgumentNullException("state");

                AuthenticatedLicense currentInstalledLicense = licenseAndProvider.Provider.GetLicense();

                // A server started without a license keeps polling, and treats a license appearing
                // later as a failure.
                if (licenseAndProvider.License == null)
                {
                    // Use case: license has been installed while this service was up and running.
                    if (currentInstalledLicense != null)
                    {
                        SignalFailureAndThrow("License has been installed.");
                    }

                    //No license when service has been started
                    StartTimer(licenseAndProvider);
                    return;
                }

                if (currentInstalledLicense == null)
                {
                    //maybe not really a manipulation
                    //could have happened during uninstalling license at runtime
                    SignalFailureAndThrow("License has been uninstalled.");
                }

                // Only ProductInfo and Status are compared between the captured license and the
                // current one.
                if (licenseAndProvider.License.ProductInfo != currentInstalledLicense.ProductInfo)
                {
                    SignalFailureAndThrow("License content has changed.");
                }

                if (licenseAndProvider.License.Status != currentInstalledLicense.Status)
                {
                    SignalFailureAndThrow("License state has changed.");
                }

                StartTimer(licenseAndProvider);
            }
            catch (Exception e)
            {
                // The InvalidOperationException from a failed check above is also caught here, so
                // that failure is logged a second time with the first exception in the message.
                // The rethrown exception then leaves the timer callback, which under .NET's
                // default policy ends the process.
                SignalFailureAndThrow(string.Format("Error validating license:{0}{1}", Environment.NewLine, e));
            }
        }

        private void SignalFailureAndThrow(string message)
        {
            // Set before throwing, so LicenseServer refuses requests as soon as the check fails.
            m_Failed = true;
            LogManager.GetLogger(GetType()).Error(message);
            //Have the service abort. Has been tampered with.
            throw new InvalidOperationException(message);
        }

        internal class LicenseAndProvider
        {
            private readonly UmbertoAuthenticatedLicense m_License;
            private readonly VellaliaAuthenticatedLicenseProvider m_Provider;

            public LicenseAndProvider(UmbertoAuthenticatedLicense license,
                                      VellaliaAuthenticatedLicenseProvider provider)
            {
                m_License = license;
                m_Provider = provider;
            }

            public UmbertoAuthenticatedLicense License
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
