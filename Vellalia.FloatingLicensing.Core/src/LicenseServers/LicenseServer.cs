/*
 * Grants, renews and frees a fixed number of floating seats for one product on behalf of remote
 * callers, keyed by client name. The constructor loads the installed license into a LicenseModel
 * and starts a validator that rechecks it every five minutes. Each grant and release first checks
 * that the validator has not failed. The active seat list is guarded by locking the server object.
 * The server's remoting lifetime is unlimited, so it survives idle periods.
 */
using System;
using System.Collections.Generic;
using Vellalia.FloatingLicensing.Core.ExternalReferences;
using log4net;

namespace Vellalia.FloatingLicensing.Core.LicenseServers
{
    public abstract class LicenseServer : MarshalByRefObject
    {
        /// <summary>
        /// 300000 ms, which is five minutes between license checks.
        /// </summary>
        private const int LicensValidationInterval = 300000;

        private readonly VellaliaAuthenticatedLicenseProvider m_LicenseProvider;

        private readonly LicenseModel m_LicenseModel;

        private ILog m_Log;

        private readonly LicenseValidator m_LicenseValidator;

        /// <summary>
        /// Holds one entry per client name that has a seat, and its count is compared with the
        /// licensed seat count.
        /// </summary>
        private readonly List<FloatingLicenseInformation> m_ActiveLicenses =
            new List<FloatingLicenseInformation>();

        protected LicenseServer(VellaliaAuthenticatedLicenseProvider licenseProvider)
        {
            m_LicenseProvider = licenseProvider;
            m_LicenseModel = new LicenseModel(m_LicenseProvider)
            {
                InstalledLicense = (VellaliaAuthenticatedLicense)m_LicenseProvider.GetLicense()
            };
            m_LicenseValidator = new LicenseValidator(LicensValidationInterval);
            // The validator compares later reads against the license captured here, so a license
            // that changes while the server runs counts as a failure.
            m_LicenseValidator.Start(m_LicenseModel.InstalledLicense, m_LicenseProvider);
        }

        private ILog Log
        {
            get { return m_Log ?? (m_Log = LogManager.GetLogger(GetType().Name)); }
        }

        public FloatingLicense GetLicense(string client)
        {
            EnsureLicenseIsValid();

            FloatingLicense newLicense = null;
            lock (this)
            {
                VellaliaAuthenticatedLicense license = m_LicenseModel.InstalledLicense;
                if (license != null)
                {
                    var expiryDate = license.GetExpiryDateFromAuthenticationData();
                    // Whole days are compared, so a license expiring on a given date still works
                    // until the end of that day.
                    if (DateTime.Today > expiryDate.Date)
                    {
                        throw new LicenseExpiredException(expiryDate);
                    }
                }

                // A client that already holds a seat gets the same license object back. This is
                // how renewal works without using another seat.
                foreach (var license1 in m_ActiveLicenses)
                {
                    if (license1.ClientName == client)
                    {
                        newLicense = license1.License;
                        Log.InfoFormat("License request: License renewed for {0}.", LoggingHelper.GetLabel(license1.License));
                        break;
                    }
                }

                if (newLicense == null)
                {
                    var activeCount = m_LicenseModel.FloatingLicensesCount;

                    // With 3 licensed seats and 3 active clients, a fourth client is refused.
                    // Without a valid license the count is 0, so every new client is refused.
                    if (m_ActiveLicenses.Count >= activeCount)
                    {
                        Log.InfoFormat(
                            "License request: Limit ({0}) reached (request of client '{1}').",
                            activeCount, client);

                        throw new LicenseLimitException(activeCount);
                    }
                    // The license captures the model's values at grant time, along with a
                    // reference back to this server for release and revoke.
                    newLicense = new FloatingLicense(client, m_LicenseModel.AuthenticationData, m_LicenseModel.ProductInfo, m_LicenseModel.SerialNo, m_LicenseModel.FloatingLicensesCount, this);
                    m_ActiveLicenses.Add(new FloatingLicenseInformation(newLicense));
                    Log.InfoFormat("License request: License assigned to {0}.", LoggingHelper.GetLabel(newLicense));
                }
            }
            return newLicense;
        }

        public IEnumerable<string> GetActiveLicenses()
        {
            var activeClients = new List<string>();

            lock (this)
            {
                foreach (var license in m_ActiveLicenses)
                {
                    activeClients.Add(license.ClientName);
                }
            }

            // This is a copy taken under the lock, so callers can enumerate it while seats change.
            return activeClients;
        }

        public int GetLicenseCount()
        {
            return m_LicenseModel.FloatingLicensesCount;
        }

        public int GetSerialNo()
        {
            return m_LicenseModel.SerialNo;
        }

        public string GetLicenseProductInfo()
        {
            return m_LicenseModel.ProductInfo;
        }

        public string GetAuthenticationData()
        {
            return m_LicenseModel.AuthenticationData;
        }

        private void EnsureLicenseIsValid()
        {
            if (m_LicenseValidator.Failed)
            {
                throw new InvalidOperationException("The installed license has been manipulated. Service will stop now.");
            }
        }

        public void ReleaseLicense(FloatingLicense license)
        {
            ReleaseLicenseCore(license, string.Format("License released for {0}.", LoggingHelper.GetLabel(license)));
        }

        internal void RevokeLicense(FloatingLicense license)
        {
            ReleaseLicenseCore(license, string.Format("License revoked from {0}.", LoggingHelper.GetLabel(license)));
        }

        private void ReleaseLicenseCore(FloatingLicense license, string logMessage)
        {
            EnsureLicenseIsValid();

            lock (this)
            {
                string key = license.Client;
                // Matching is by client name, so any license object with that name frees the seat.
                // When no seat matches, Remove finds nothing and nothing is logged.
                var exisitingLicense = m_ActiveLicenses.Find(l => l.ClientName == key);

                if (m_ActiveLicenses.Remove(exisitingLicense))
                {
                    Log.Info(logMessage);
                }
            }
        }

        protected VellaliaAuthenticatedLicenseProvider LicenseProvider
        {
            get { return m_LicenseProvider; }
        }

        /// <summary>
        /// Returning null gives the remoted server an unlimited lease, so it is not collected
        /// between requests.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }
    }
}
