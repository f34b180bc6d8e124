// Stands in for Infralution.Licensing.Forms.LicenseUtilities (third-party licensing library, not
// served): the switches its callers set, and the RSA checks the licences here rest on.
using System;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

namespace Infralution.Licensing.Forms
{
    /// <summary>
    /// Switches shared by all providers. Keys are only ever read from the parameter XML that the
    /// callers pass; none is made here.
    /// </summary>
    public static class LicenseUtilities
    {
        /// <summary>
        /// Opens the RSA keys in the machine key store, for profiles whose user store cannot be used.
        /// </summary>
        public static bool UseMachineKeyStore { get; set; }

        /// <summary>
        /// When true, errors while reading a licence are shown (ShowError) instead of thrown.
        /// </summary>
        public static bool HandleIOExceptions { get; set; } = true;

        /// <summary>
        /// An RSAKeyValue document of the given key element (RSAKeyValue or ServerRSAKeyValue),
        /// with only its public parts unless the private ones are asked for; null without element.
        /// </summary>
        internal static string GetRsaKeyValue(XmlNode keyNode, bool includePrivateParameters)
        {
            if (keyNode == null)
            {
                return null;
            }
            string parts = includePrivateParameters
                ? keyNode.InnerXml
                : keyNode.SelectSingleNode("Modulus")?.OuterXml + keyNode.SelectSingleNode("Exponent")?.OuterXml;
            return "<RSAKeyValue>" + parts + "</RSAKeyValue>";
        }

        internal static RSACryptoServiceProvider CreateRsa(string rsaKeyValue)
        {
            // PROV_RSA_AES, the provider type that has SHA-256; the key is imported, never generated.
            var cspParameters = new CspParameters(24);
            if (UseMachineKeyStore)
            {
                cspParameters.Flags = CspProviderFlags.UseMachineKeyStore;
            }
            var rsa = new RSACryptoServiceProvider(cspParameters) { PersistKeyInCsp = false };
            rsa.FromXmlString(rsaKeyValue);
            return rsa;
        }

        /// <summary>
        /// True only if signature (base64) is the RSA/SHA-256 signature of data under the key.
        /// </summary>
        internal static bool Verify(string rsaKeyValue, byte[] data, string signature)
        {
            if (rsaKeyValue == null || string.IsNullOrEmpty(signature))
            {
                return false;
            }
            try
            {
                using (var rsa = CreateRsa(rsaKeyValue))
                {
                    return rsa.VerifyData(data, "SHA256", Convert.FromBase64String(signature));
                }
            }
            catch (FormatException)
            {
                return false;
            }
            catch (CryptographicException)
            {
                return false;
            }
        }

        /// <summary>
        /// Signs with the private parts of the key; throws when the key has none.
        /// </summary>
        internal static string Sign(string rsaKeyValue, byte[] data)
        {
            using (var rsa = CreateRsa(rsaKeyValue))
            {
                return Convert.ToBase64String(rsa.SignData(data, "SHA256"));
            }
        }

        /// <summary>
        /// Identifies this computer: the first 8 bytes of the SHA-256 of its name, in hex.
        /// </summary>
        internal static string GetComputerID()
        {
            using (var sha = SHA256.Create())
            {
                byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName.ToUpperInvariant()));
                return BitConverter.ToString(hash, 0, 8).Replace("-", "");
            }
        }
    }
}
