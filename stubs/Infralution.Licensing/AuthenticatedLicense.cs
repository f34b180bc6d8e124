// Stands in for Infralution.Licensing.Forms.AuthenticatedLicense (third-party licensing library, not
// served): a licence key authenticated for one computer, whose fields are bound by the
// authentication server's signature.
using System;
using System.Globalization;
using System.Runtime.Serialization;
using System.Text;

namespace Infralution.Licensing.Forms
{
    /// <summary>
    /// Result of the last check of an authenticated licence by its provider.
    /// </summary>
    public enum AuthenticatedLicenseStatus
    {
        Unvalidated,
        Valid,
        InvalidKey,
        InvalidSignature,
        InvalidComputer,
        Expired
    }

    /// <summary>
    /// SerialNo, ProductInfo and Status are known only after the provider has checked the licence
    /// (AuthenticatedLicenseProvider.IsValid); until then the key counts for nothing.
    /// </summary>
    [Serializable]
    public class AuthenticatedLicense : EncryptedLicense
    {
        public AuthenticatedLicense(string productName, string encryptedLicenseKey, string computerID, string applicationData)
            : base(encryptedLicenseKey, 0, null)
        {
            ProductName = productName;
            ComputerID = computerID;
            ApplicationData = applicationData;
        }

        public AuthenticatedLicense(string productName, string encryptedLicenseKey, string computerID, string authenticationData,
            string applicationData, DateTime? firstAuthenticationDate, DateTime? expiryDate, string signature)
            : this(productName, encryptedLicenseKey, computerID, applicationData)
        {
            AuthenticationData = authenticationData;
            FirstAuthenticationDate = firstAuthenticationDate;
            ExpiryDate = expiryDate;
            Signature = signature;
        }

        /// <summary>
        /// Signs the licence with the server key of the parameters, which must hold its private parts.
        /// </summary>
        public AuthenticatedLicense(AuthenticatedLicenseParameters parameters, EncryptedLicense encryptedLicense, string computerID,
            string authenticationData, string applicationData, DateTime? firstAuthenticationDate, DateTime? expiryDate)
            : this(parameters.ProductName, encryptedLicense.LicenseKey, computerID, authenticationData, applicationData,
                firstAuthenticationDate, expiryDate, null)
        {
            SetEncryptedLicense(encryptedLicense);
            Sign(parameters);
        }

        protected AuthenticatedLicense(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            ProductName = info.GetString("ProductName");
            ComputerID = info.GetString("ComputerID");
            ApplicationData = info.GetString("ApplicationData");
            AuthenticationData = info.GetString("AuthenticationData");
            FirstAuthenticationDate = (DateTime?)info.GetValue("FirstAuthenticationDate", typeof(DateTime?));
            LastAuthenticationDate = (DateTime?)info.GetValue("LastAuthenticationDate", typeof(DateTime?));
            ExpiryDate = (DateTime?)info.GetValue("ExpiryDate", typeof(DateTime?));
            AuthenticationCount = (int?)info.GetValue("AuthenticationCount", typeof(int?));
            Signature = info.GetString("Signature");
        }

        public string ProductName { get; private set; }

        public string ComputerID { get; private set; }

        public string ApplicationData { get; private set; }

        public string AuthenticationData { get; protected internal set; }

        public DateTime? FirstAuthenticationDate { get; protected internal set; }

        public DateTime? LastAuthenticationDate { get; protected internal set; }

        public DateTime? ExpiryDate { get; protected internal set; }

        public int? AuthenticationCount { get; protected internal set; }

        /// <summary>
        /// Base64 RSA/SHA-256 signature by the authentication server over all fields above and the key.
        /// </summary>
        public string Signature { get; protected internal set; }

        public AuthenticatedLicenseStatus Status { get; internal set; }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("ProductName", ProductName);
            info.AddValue("ComputerID", ComputerID);
            info.AddValue("ApplicationData", ApplicationData);
            info.AddValue("AuthenticationData", AuthenticationData);
            info.AddValue("FirstAuthenticationDate", FirstAuthenticationDate);
            info.AddValue("LastAuthenticationDate", LastAuthenticationDate);
            info.AddValue("ExpiryDate", ExpiryDate);
            info.AddValue("AuthenticationCount", AuthenticationCount);
            info.AddValue("Signature", Signature);
        }

        protected internal void SetEncryptedLicense(EncryptedLicense encryptedLicense)
        {
            Key = encryptedLicense.LicenseKey;
            SerialNo = encryptedLicense.SerialNo;
            ProductInfo = encryptedLicense.ProductInfo;
        }

        protected void Sign(AuthenticatedLicenseParameters parameters)
        {
            Signature = LicenseUtilities.Sign(parameters.GetServerKeyValue(true), GetSignedData());
        }

        /// <summary>
        /// The signed text: the fields one a line, dates in the "u" form the licence files use.
        /// </summary>
        internal byte[] GetSignedData()
        {
            return Encoding.UTF8.GetBytes(string.Join("\n", new[]
            {
                ProductName, LicenseKey, ComputerID, AuthenticationData, ApplicationData, Format(FirstAuthenticationDate),
                Format(LastAuthenticationDate), Format(ExpiryDate), AuthenticationCount?.ToString(CultureInfo.InvariantCulture)
            }));
        }

        private static string Format(DateTime? date)
        {
            return date?.ToString("u", CultureInfo.InvariantCulture);
        }
    }
}
