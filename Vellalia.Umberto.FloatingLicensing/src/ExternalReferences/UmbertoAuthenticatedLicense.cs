/*
 * Extends the library's authenticated license with two values a server reply can carry: a product
 * info string and an optional cap on authentications. Only the ten-argument constructor fills
 * them. The other constructors pass straight to the base class and leave both null, so callers
 * that need them must use that constructor or set the properties afterwards.
 */
using System;
using Infralution.Licensing.Forms;
using System.Runtime.Serialization;

namespace Vellalia.Umberto.FloatingLicensing.ExternalReferences
{
    public class UmbertoAuthenticatedLicense : AuthenticatedLicense
    {
        public UmbertoAuthenticatedLicense(string productName, string encryptedLicenseKey, string computerID, string applicationData) : base(productName, encryptedLicenseKey, computerID, applicationData)
        {
        }
        public UmbertoAuthenticatedLicense(string productName, string encryptedLicenseKey, string computerID, string authenticationData, string applicationData, DateTime? firstAuthenticationDate, DateTime? expiryDate, string signature, string productInfoFromServer, int? maxAuthentications) : base(productName, encryptedLicenseKey, computerID, authenticationData, applicationData, firstAuthenticationDate, expiryDate, signature)
        {
            this.ProductInfoFromServer = productInfoFromServer;
            this.MaxAuthentications = maxAuthentications;
        }
        public UmbertoAuthenticatedLicense(AuthenticatedLicenseParameters parameters, EncryptedLicense encryptedLicense, string computerID, string authenticationData, string applicationData, DateTime? firstAuthenticationDate, DateTime? expiryDate) : base(parameters, encryptedLicense, computerID, authenticationData, applicationData, firstAuthenticationDate, expiryDate)
        {
        }

        /// <summary>
        /// Deserialization restores only what the base class reads, so ProductInfoFromServer and
        /// MaxAuthentications stay null here.
        /// </summary>
        protected UmbertoAuthenticatedLicense(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public string ProductInfoFromServer { get; set; }

        /// <summary>
        /// Null means no cap was given, and the provider then writes no element for it.
        /// </summary>
        public int? MaxAuthentications { get; set; }
    }
}
