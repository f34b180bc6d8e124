using System;
using System.Globalization;
using System.Runtime.Serialization;
using Infralution.Licensing.Forms;
using Vellalia.FloatingLicensing.Core.ExternalReferences;

namespace Vellalia.FloatingLicensing.Core.ExternalReferences
{
    /// <summary>
    /// This class adds the following members to AuthenticatedLicense:
    /// ProductInfoFromServer: is the 'ProductInfo'-tag from the XML file, that comes from the Server.
    /// MaxAuthentications: is the 'MaxAuthentications'-tag from the XML file, that comes from the Server.
    /// </summary>
    public class VellaliaAuthenticatedLicense : AuthenticatedLicense
    {
        #region Public methods

        /// <summary>
        /// Standard Constructor
        /// </summary>
        /// <param name="productName"></param>
        /// <param name="encryptedLicenseKey"></param>
        /// <param name="computerId"></param>
        /// <param name="applicationData"></param>
        public VellaliaAuthenticatedLicense(string productName,
            string encryptedLicenseKey,
            string computerId,
            string applicationData)
            : base(productName, encryptedLicenseKey, computerId, applicationData)
        { }

        /// <summary>
        /// The full constructor for VellaliaAuthenticatedLicense, which contains all the extra fields of this license
        /// compared to the AuthenticatedLicense
        /// Some of these fields come the license file
        /// ProductInfoFromServer and MaxAuthentications are deserialized from XML file, that comes from the Server
        /// </summary>
        /// <param name="productName"></param>
        /// <param name="encryptedLicenseKey"></param>
        /// <param name="computerId"></param>
        /// <param name="authenticationData"></param>
        /// <param name="applicationData"></param>
        /// <param name="firstAuthenticationDate"></param>
        /// <param name="expiryDate"></param>
        /// <param name="signature"></param>
        /// <param name="productInfoFromServer"></param>
        /// <param name="maxAuthentications"></param>
        /// <param name="lastAuthenticationDate"></param>
        /// <param name="authenticationCount"></param>
        public VellaliaAuthenticatedLicense(string productName,
            string encryptedLicenseKey,
            string computerId,
            string authenticationData,
            string applicationData,
            DateTime? firstAuthenticationDate,
            DateTime? expiryDate,
            string signature,
            string productInfoFromServer,
            int? maxAuthentications,
            DateTime? lastAuthenticationDate,
            int? authenticationCount)
            : base(productName, encryptedLicenseKey, computerId, applicationData)
        {
            // Restores every field read from the file as stored, including Signature. Nothing is
            // signed again here, so the stored signature must still match the restored values.
            FirstAuthenticationDate = firstAuthenticationDate;
            ExpiryDate = expiryDate;
            AuthenticationData = authenticationData;
            ProductInfoFromServer = productInfoFromServer;
            MaxAuthentications = maxAuthentications;
            LastAuthenticationDate = lastAuthenticationDate;
            AuthenticationCount = authenticationCount;
            Signature = signature;
        }

        /// <summary>
        /// This constructor is called when authentication succeeded and the server is giving back an encrypted license.
        /// </summary>
        /// <param name="parameters">The authenticated license parameters</param>
        /// <param name="encryptedLicense">The license retrieved from the server</param>
        /// <param name="computerId">The computer ID</param>
        /// <param name="authenticationData">The authentication data retrieved from the server</param>
        /// <param name="applicationData">The application data passed to the constructor in the other constructor.</param>
        /// <param name="firstAuthenticationDate">This should be null to use the server date</param>
        /// <param name="expiryDate">This should be null to use the server date</param>
        public VellaliaAuthenticatedLicense(
            AuthenticatedLicenseParameters parameters,
            EncryptedLicense encryptedLicense,
            String computerId,
            String authenticationData,
            String applicationData,
            DateTime? firstAuthenticationDate,
            DateTime? expiryDate)
            : base(parameters.ProductName, encryptedLicense.LicenseKey, computerId, applicationData)
        {
            // The dates are set before signing because Sign covers the fields already present on
            // the licence.
            FirstAuthenticationDate = firstAuthenticationDate;
            ExpiryDate = expiryDate;
            AuthenticationData = authenticationData;
            // The encrypted licence must be applied before Sign, so that the signature includes
            // the server's licence.
            SetEncryptedLicense(encryptedLicense);
            Sign(parameters);
        }

        /// <summary>
        /// This constructor is required for serialization.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected VellaliaAuthenticatedLicense(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        #endregion Public methods

        /// <summary>
        /// This is the 'Product'-field from the license XML, received from the Server.
        /// </summary>
        public string ProductInfoFromServer { get; set; }

        /// <summary>
        /// This is the 'Max authentication'-field from the license XML, received from the Server.
        /// </summary>
        public Int32? MaxAuthentications { get; set; }

        /// <summary>
        /// Gets the expiry date of the license from hthe authentication data
        /// </summary>
        /// <returns>The expiry data parsed from the AuthenticationData.
        /// It will be DateTime.MaxValue if no expiry date is found in the authentication data
        /// </returns>
        public DateTime GetExpiryDateFromAuthenticationData()
        {
            // MaxValue means "no expiry". It is returned for null or empty data, for data with no
            // '|' part, and when no valid ED flag is found.
            var expiryDate = DateTime.MaxValue;
            if (string.IsNullOrEmpty(AuthenticationData))
                return expiryDate;
            // Only the second '|' part is searched for flags. Any further parts are ignored.
            var parts = AuthenticationData.Split('|');
            if (parts.Length <= 1) return expiryDate;
            // Flags are separated by ':' and empty entries are dropped. If several valid ED flags
            // appear, the last one wins. For example, "A|X:ED20110131::ED20120101" gives 1 Jan
            // 2012.
            foreach (var flagPart in parts[1].Split(new[] { ':' }, StringSplitOptions.RemoveEmptyEntries))
            {
                DateTime tmpDate;
                if (GetExpireDateFromFlag(flagPart, out tmpDate))
                    expiryDate = tmpDate;
            }
            return expiryDate;
        }

        /// <summary>
        /// Parses the flag for the expiry date format ED20110131
        /// </summary>
        /// <param name="flag">The flag provided from the server in the authentication data part.</param>
        /// <param name="date">The parsed date</param>
        /// <returns>False when no valid expiry date found in the flag.</returns>
        private bool GetExpireDateFromFlag(string flag, out DateTime date)
        {
            DateTime dt;
            const string flagExpireDate = "ED"; //!< expire date
            // The flag must be exactly 10 characters: "ED" followed by yyyyMMdd. "ED20110131"
            // gives 31 Jan 2011. "ED2011013" or "ED20111341" is rejected. The date is parsed with
            // the invariant culture, so it does not depend on machine settings.
            if (flag.Length == flagExpireDate.Length + "yyyyMMdd".Length && flag.StartsWith(flagExpireDate) &&
                DateTime.TryParseExact(flag.Substring(flagExpireDate.Length), "yyyyMMdd", CultureInfo.InvariantCulture,
                    DateTimeStyles.None, out dt))
            {
                date = dt;
                return true;
            }
            // On failure, date is set to MaxValue to satisfy the out parameter. The caller ignores
            // it.
            date = DateTime.MaxValue;
            return false;
        }

    }
}
