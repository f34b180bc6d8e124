/*
 * Reads the installed license through its provider and exposes the values the server needs: seat
 * count, authentication data, product info and serial number. The seat count and authentication
 * data are parsed from the license's authentication data string and then cached. Assigning
 * InstalledLicense clears both caches, so the values are parsed again from the new license.
 */
using System;
using System.Text.RegularExpressions;
using Vellalia.FloatingLicensing.Core.ExternalReferences;
using Infralution.Licensing.Forms;

namespace Vellalia.FloatingLicensing.Core.LicenseServers
{
    class LicenseModel
    {
        private readonly VellaliaAuthenticatedLicenseProvider m_LicenseProvider;

        /// <summary>
        /// Null until a count has been parsed. A failed parse is not cached, so it is retried on
        /// every read.
        /// </summary>
        private int? m_FloatingLicensesCount;

        private string m_AuthenticationData;

        private VellaliaAuthenticatedLicense m_InstalledLicense;

        public LicenseModel(VellaliaAuthenticatedLicenseProvider licenseProvider)
        {
            if (licenseProvider == null)
            {
                throw new ArgumentNullException("licenseProvider");
            }

            m_LicenseProvider = licenseProvider;
        }

        public VellaliaAuthenticatedLicense InstalledLicense
        {
            get { return m_InstalledLicense; }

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
                if (m_FloatingLicensesCount != null)
                {
                    return m_FloatingLicensesCount.Value;
                }

                var authenticatedLicense = m_InstalledLicense;
                // The count needs a license that the provider reports as valid, with
                // authentication data holding at least one non-separator part. Otherwise 0 is
                // returned and no seats can be granted.
                if (authenticatedLicense != null &&
                    m_LicenseProvider.IsValid(authenticatedLicense) &&
                    !string.IsNullOrEmpty(authenticatedLicense.AuthenticationData) &&
                    authenticatedLicense.AuthenticationData.Split(new[] { "|" }, StringSplitOptions.RemoveEmptyEntries).Length > 0)
                {
                    // For data such as Count=5|XYZ the match yields 5, while data without a Count=
                    // entry falls through to 0. A digit run too large for int makes int.Parse
                    // throw.
                    Match authenticationDataMatch = Regex.Match(authenticatedLicense.AuthenticationData, "Count=(?<count>[0-9]+)");

                    if (authenticationDataMatch.Success)
                    {
                        m_FloatingLicensesCount = int.Parse(authenticationDataMatch.Groups["count"].Value);
                        return m_FloatingLicensesCount.Value;
                    }
                }
                return 0;
            }
        }

        public string AuthenticationData
        {
            get
            {
                if (m_AuthenticationData != null)
                {
                    return m_AuthenticationData;
                }

                var authenticatedLicense = m_InstalledLicense;
                if (authenticatedLicense != null && !string.IsNullOrEmpty(authenticatedLicense.AuthenticationData))
                {
                    var authenticationDataParts = authenticatedLicense.AuthenticationData.Split(new[] { "|" },
                        StringSplitOptions.RemoveEmptyEntries);

                    // Only data with exactly two non-empty parts qualifies, and the second part is
                    // returned, so Count=5|XYZ gives XYZ. Any other shape gives an empty string,
                    // which is not cached.
                    if (authenticationDataParts.Length == 2)
                    {
                        m_AuthenticationData = authenticationDataParts[1];
                        return m_AuthenticationData;
                    }
                }

                return string.Empty;
            }
        }

        public string ProductInfo
        {
            get
            {
                if (m_InstalledLicense == null)
                {
                    return string.Empty;
                }

                return m_InstalledLicense.ProductInfoFromServer;
            }
        }

        public int SerialNo
        {
            get
            {
                if (m_InstalledLicense == null)
                {
                    // -1 marks that no license is installed.
                    return -1;
                }

                return m_InstalledLicense.SerialNo;
            }
        }
    }
}
