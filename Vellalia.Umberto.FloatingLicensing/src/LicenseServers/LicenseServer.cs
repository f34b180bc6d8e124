/*
 * Abstract remoted server that hands out floating seats for one product against the installed
 * license. The constructor loads that license into a LicenseModel and starts a LicenseValidator
 * that rechecks it every five minutes. GetLicense, ReleaseLicense and RevokeLicense refuse to work
 * once the validator has failed. Otherwise they update the list of active seats under a lock on
 * the server. FloatingLicense calls back into these methods for renewal, release and lease expiry.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using Vellalia.Umberto.FloatingLicensing.ExternalReferences;
using log4net;

namespace Vellalia.Umberto.FloatingLicensing.LicenseServers
{
    public abstract class LicenseServer : MarshalByRefObject
    {
        private const int LicensValidationInterval = 300000; //5 minutes
        private static VellaliaAuthenticatedLicenseProvider m_LicenseProvider;
        private static LicenseModel m_LicenseModel;
        private ILog m_Log;
        /// <summary>
        /// Holds one entry per client name. FloatingLicense does not override Equals, so Remove
        /// matches entries by reference.
        /// </summary>
        private readonly List<FloatingLicense> m_ActiveLicenses = new List<FloatingLicense>();
        private readonly LicenseValidator m_LicenseValidator;

        protected LicenseServer(VellaliaAuthenticatedLicenseProvider licenseProvider)
        {
            m_LicenseProvider = licenseProvider;

            // The model caches the seat count and authentication data from this license, and the
            // validator gets the same license object to compare later reads against.
            m_LicenseModel = new LicenseModel(m_LicenseProvider)
                                 {
                                     InstalledLicense =
                                         (UmbertoAuthenticatedLicense)LicenseProvider.GetLicense()
                                 };

            m_LicenseValidator = new LicenseValidator(LicensValidationInterval);
            m_LicenseValidator.Start(m_LicenseModel.InstalledLicense, LicenseProvider);
        }

        private ILog Log
        {
            get { return m_Log ?? (m_Log = LogManager.GetLogger(GetType().Name)); }
        }

        /// <summary>
        /// A repeat request from the same client name returns its existing seat without counting it
        /// again. A new client gets a seat only while active seats are below the license count.
        /// With Count=2, two clients succeed and a third gets LicenseLimitException(2). With no
        /// valid license the count is 0 and every new client is refused.
        /// </summary>
        public FloatingLicense GetLicense(string client)
        {
            EnsureLicenseIsValid();

            FloatingLicense license = null;

            lock (this)
            {
                foreach (FloatingLicense l in m_ActiveLicenses)
                {
                    if (l.Client == client)
                    {
                        license = l;
                        Log.InfoFormat("License request: License renewed for {0}.", LoggingHelper.GetLabel(l));
                        break;
                    }
                }
                
                if (license == null)
                {
                    var count = m_LicenseModel.FloatingLicensesCount;
                    if (m_ActiveLicenses.Count >= count)
                    {
                        Log.InfoFormat("License request: Limit ({0}) reached (request of client '{1}').", count, client);
                        throw new LicenseLimitException(count);
                    }
                    
                    license = new FloatingLicense(client, m_LicenseModel.AuthenticationData, m_LicenseModel.ProductInfo,
                                                  m_LicenseModel.SerialNo, m_LicenseModel.FloatingLicensesCount, this);
                    m_ActiveLicenses.Add(license);
                    
                    Log.InfoFormat("License request: License assigned to {0}.", LoggingHelper.GetLabel(license));
                }
            }

            return license;
        }

        private void EnsureLicenseIsValid()
        {
            // Set by the validator on its timer thread and never reset, so after one failed check
            // every request throws.
            if (m_LicenseValidator.Failed)
            {
                //The installed license has been manipulated. Service will stop now.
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
                // Remove returns false for a seat that is already gone, for example one released
                // and later revoked at lease expiry, so nothing is logged twice.
                if (m_ActiveLicenses.Remove(license))
                {
                    Log.Info(logMessage);
                }
            }
        }

        protected static VellaliaAuthenticatedLicenseProvider LicenseProvider
        {
            get { return m_LicenseProvider; }
        }

        public override object InitializeLifetimeService()
        {
            // A null lease keeps the server object alive for the life of the application domain,
            // unlike its FloatingLicense objects, which expire.
            return null;
        }
    }
}
