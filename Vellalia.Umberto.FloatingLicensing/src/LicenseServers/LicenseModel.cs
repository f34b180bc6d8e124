/*
 * Parses and caches figures from the installed license for the license server: the seat count, the
 * signature part of the authentication data, product info and the serial number. Assigning
 * InstalledLicense clears both caches, so the next reads parse the new license. Each property
 * falls back to a default when no license is installed or its data don't have the expected form:
 * 0, an empty string, an empty string and -1.
 */
using System;
using System.Text.RegularExpressions;
using Vellalia.Umberto.FloatingLicensing.ExternalReferences;

namespace Vellalia.Umberto.FloatingLicensing.LicenseServers
{
    internal class LicenseModel
    {
        private readonly VellaliaAuthenticatedLicenseProvider m_LicenseProvider;
        private int? m_FloatingLicensesCount;
        private string m_AuthenticationData;
        private UmbertoAuthenticatedLicense m_InstalledLicense;

        public LicenseModel(VellaliaAuthenticatedLicenseProvider licenseProvider)
        {
            if (licenseProvider == null)
            {
                throw new ArgumentNullException("licenseProvider");
            }

            m_LicenseProvider = licenseProvider;
        }

        public UmbertoAuthenticatedLicense InstalledLicense
        {
            get { return m_InstalledLicense; }
            // Clearing both caches here keeps them from outliving the license they were parsed
            // from.
            set
            {
                m_InstalledLicense = value;
                m_FloatingLicensesCount = null;
                m_AuthenticationData = null;
            }
        }

        public int FloatingLicensesCount
        {
            get
            {
                // Only a successful parse is cached. A 0 result is recomputed on every read,
                // including the IsValid check.
                if (!m_FloatingLicensesCount.HasValue)
                {
                    UmbertoAuthenticatedLicense license = m_InstalledLicense;
                    if (license != null && 
                        m_LicenseProvider.IsValid(license) && 
                        !string.IsNullOrEmpty(license.AuthenticationData))
                    {
                        // Authentication data seems like:
                        // Id;Exp=2012-07-01;Count=2|81725916c53f6277a05f0875d1c4f5af1fc646c044d17c0fece073e941dc3f866cb91d087e669421a6ea696325f382d6d07f1cf501d1ad9e19a01fc58abcf080b
                        
                        var authenticationDataComponents =
                            license.AuthenticationData.Split(new[] {"|"}, StringSplitOptions.RemoveEmptyEntries);
                        if (authenticationDataComponents.Length > 0)
                        {
                            // Searches the whole string, not just the first segment, and takes the
                            // first match, so Id;Count=2|abc yields 2. A digit run too large for
                            // an int makes int.Parse throw OverflowException.
                            Match match = Regex.Match(license.AuthenticationData, @"Count=(?<count>[0-9]+)");
                            if (match.Success)
                            {
                                m_FloatingLicensesCount = int.Parse(match.Groups["count"].Value);
                                return m_FloatingLicensesCount.Value;
                            }
                        }
                    }
                    return 0;
                }
                return m_FloatingLicensesCount.Value;
            }
        }

        public string AuthenticationData
        {
            get
            {
                // Unlike FloatingLicensesCount, this property does not call IsValid before
                // parsing.
                if (m_AuthenticationData != null) return m_AuthenticationData;

                UmbertoAuthenticatedLicense license = m_InstalledLicense;
                if (license != null)
                {
                    if (!string.IsNullOrEmpty(license.AuthenticationData))
                    {
                        // Authentication data seems like:
                        // Id;Exp=2012-07-01;Count=2|81725916c53f6277a05f0875d1c4f5af1fc646c044d17c0fece073e941dc3f866cb91d087e669421a6ea696325f382d6d07f1cf501d1ad9e19a01fc58abcf080b

                        var authenticationDataComponents = license.AuthenticationData.Split(new[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
                        // Needs exactly two segments after empty ones are dropped. A|B and A||B
                        // give B, while A or A|B|C fall through to an empty string, which is not
                        // cached.
                        if (authenticationDataComponents.Length == 2)
                        {
                            m_AuthenticationData = authenticationDataComponents[1];
                            return m_AuthenticationData;
                        }
                    }
                }
                //default
                return string.Empty;
            }
        }

        public string ProductInfo
        {
            get
            {
                if (m_InstalledLicense == null) return String.Empty;
                return m_InstalledLicense.ProductInfoFromServer;
            }
            
        }

        public int SerialNo
        {
            get
            {
                // -1 marks that no license is installed; LoggingHelper shows it as the SN.
                if (m_InstalledLicense == null) return -1;
                return m_InstalledLicense.SerialNo;
            }
        }
    }
}
