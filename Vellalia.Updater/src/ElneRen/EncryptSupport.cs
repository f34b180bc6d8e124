/*
 * Wraps RSA and SHA-256 helpers around one stored public key: Encrypt uses that key, while the
 * hash, signing and verification methods take their keys as arguments. Signing and verification
 * both hash the stream with SHA-256, turn the hash into Base64 text, and sign or verify the UTF-16
 * bytes of that text with SHA-1, so the two must stay in step. Key containers move to the machine
 * store when the profile helper reports a mandatory or temporary profile.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Vellalia.Common;

namespace ElneRen
{
    public class EncryptSupport
	{
        /// <summary>
        /// True when the current user profile is mandatory or temporary; Encrypt and
        /// GetCspParametersForUserProfile then set UseMachineKeyStore so the key container is kept
        /// in the machine store rather than the user's.
        /// </summary>
        public static bool UseMachineKeyStoreForRSA
        {
            get { return MandatoryOrTemporaryProfileHelper.IsMandatoryOrTemporary; }
        }

        /// <summary>
        /// Public key in the RSA XML format that FromXmlString reads; only the parameterless
        /// constructor uses it.
        /// </summary>
        private const string DefaultPublicKey =
"<RSAKeyValue>" +
"<Modulus>oW1DmMOKnqyBsnCVY1GEq0TrlZ7XCtPiXq5IPE6dbS/MfPdkL2L8W+tnnBmD/SSq7pNVtX9Zj" +
"AvU1cu+ssYiz4iVn3Nfx4N5Nlv97HylgbWpkujK7RadsyeCbhh/+run2tt0ZYoEluu7ytDXcR47m" +
"5Rgi7A5gIdrImu6M+d7dR0=</Modulus>" +
"<Exponent>AQAB</Exponent>" +
"</RSAKeyValue>";

		private readonly string m_PublicKey;
        
		public EncryptSupport()
		{
			m_PublicKey = DefaultPublicKey;
		}

		/// <summary>
		/// The string must be in that same XML form, or every Encrypt call returns an empty string.
		/// </summary>
		public EncryptSupport(string publicKey)
		{
            m_PublicKey = publicKey;
        }

		public string Encrypt(string plainText)
		{
            try
            {
                CspParameters cspParams = new CspParameters { ProviderType = 1 /* PROV_RSA_FULL */ };
                if (UseMachineKeyStoreForRSA)
                    cspParams.Flags = CspProviderFlags.UseMachineKeyStore;
                RSACryptoServiceProvider rsaCryptoServiceProvider = new RSACryptoServiceProvider(cspParams);
                rsaCryptoServiceProvider.FromXmlString(m_PublicKey);
                // UTF-16 doubles the byte count, and PKCS#1 v1.5 padding (false below) allows at
                // most the key's byte length minus 11, so a 10-character text already takes 20
                // bytes of that room; longer text throws and ends in the catch.
                byte[] clearText = Encoding.Unicode.GetBytes(plainText);
                byte[] encryptedBytes = rsaCryptoServiceProvider.Encrypt(clearText, false);
                return EncodeBase64(encryptedBytes);
            }
            catch
            {
                // Any failure, from a malformed key to text that is too long, comes back as
                // string.Empty rather than an exception.
                return string.Empty;
            }
        }

		/// <summary>
		/// The result is the Base64 form of a 32-byte SHA-256 digest, so it is always 44 characters
		/// long.
		/// </summary>
		public string CalcHash(string plainText)
		{
			byte[] clearText = Encoding.Unicode.GetBytes(plainText);
			using (var shaHash = new SHA256Managed())
			{
				byte[] hash = shaHash.ComputeHash(clearText);
				return EncodeBase64(hash);
			}
		}

		/// <summary>
		/// Hashes from the stream's current position to its end; the stream is left at its end and
		/// is not disposed.
		/// </summary>
		public string CalcHash(Stream plainTextStream)
		{
			using (var shaHash = new SHA256Managed())
			{
				byte[] hash = shaHash.ComputeHash(plainTextStream);
				return EncodeBase64(hash);
			}
		}

        /// <returns>The signature</returns>
        /// <param name="inputStream">Initial FileStream</param>
        /// <param name="privateKeyRsa">The private key</param>
        public string CalcSignature(Stream inputStream, RSA privateKeyRsa)
		{
            // Throws InvalidCastException for any RSA implementation other than
            // RSACryptoServiceProvider.
            RSACryptoServiceProvider privateKeyXml = (RSACryptoServiceProvider) privateKeyRsa;
		    string hash = CalcHash(inputStream);
            // The signed data is the UTF-16 bytes of the Base64 hash text, digested again with
            // SHA-1; SignatureValid must rebuild exactly this input to verify it.
            byte[] data = privateKeyXml.SignData(Encoding.Unicode.GetBytes(hash), new SHA1Managed());
			return EncodeBase64(data);
		}

        /// <returns>True if signature is valid, false otherwise.</returns>
        /// <param name="inputStream">Initial clear text</param>
        /// <param name="publicKeyXml">Public key RSA as XML string</param>
        /// <param name="publicKeySize">Public key bits size</param>
        /// <param name="base64EncodedSignature">Base 64 encoded signature</param>
        public bool SignatureValid(Stream inputStream, string publicKeyXml, int publicKeySize, string base64EncodedSignature)
		{
            string hash = CalcHash(inputStream);
            // Invalid Base64 throws FormatException here, and nothing in this method catches it.
            byte[] signature = DecodeBase64(base64EncodedSignature);

            RSACryptoServiceProvider rsaCryptoServiceProvider = new RSACryptoServiceProvider(publicKeySize, GetCspParametersForUserProfile());
            // The verifying key comes from publicKeyXml, which replaces the key the provider was
            // created with.
            rsaCryptoServiceProvider.FromXmlString(publicKeyXml);
            return rsaCryptoServiceProvider.VerifyData(Encoding.Unicode.GetBytes(hash), new SHA1Managed(), signature);
		}

        public static CspParameters GetCspParametersForUserProfile()
        {
            CspParameters cspParams = new CspParameters(24 /* PROV_RSA_AES */, null, null);
            if (UseMachineKeyStoreForRSA)
                cspParams.Flags = CspProviderFlags.UseMachineKeyStore;
            return cspParams;
        }

        private string EncodeBase64(byte[] encryptedBytes)
        {
            return Convert.ToBase64String(encryptedBytes);
        }

        private byte[] DecodeBase64(string encodedString)
        {
            return Convert.FromBase64String(encodedString);
        }
    }
}
