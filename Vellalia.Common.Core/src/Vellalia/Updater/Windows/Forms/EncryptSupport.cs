/*
 * Provides RSA encryption of strings with a public key, SHA-256 hashing of strings and streams,
 * and RSA signing and verifying of streams. Signing and verifying both work on the UTF-16 bytes of
 * the stream's Base64 SHA-256 text, not on the raw stream bytes. All binary results are returned
 * as Base64 strings.
 */
using System;
using System.Security.Cryptography;
using System.IO;
using System.Text;
using Vellalia.Common.Core;

namespace Vellalia.Updater.Windows.Forms
{
  public class EncryptSupport
  {
    private const string DefaultPublicKey = "<RSAKeyValue><Modulus>oW1DmMOKnqyBsnCVY1GEq0TrlZ7XCtPiXq5IPE6dbS/MfPdkL2L8W+tnnBmD/SSq7pNVtX9ZjAvU1cu+ssYiz4iVn3Nfx4N5Nlv97HylgbWpkujK7RadsyeCbhh/+run2tt0ZYoEluu7ytDXcR47m5Rgi7A5gIdrImu6M+d7dR0=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";

    /// <summary>
    /// Reads the profile helper on each access. When it is true, both Encrypt and
    /// GetCspParametersForUserProfile use the machine key store instead of the user's.
    /// </summary>
    public static bool UseMachineKeyStoreForRSA { get { return MandatoryOrTemporaryProfileHelper.IsMandatoryOrTemporary; } }

    public EncryptSupport()
    {
      m_PublicKey = DefaultPublicKey;
    }

    public EncryptSupport(string publicKey)
    {
      m_PublicKey = publicKey;
    }

    public string Encrypt(string plainText)
    {
      // Any exception, such as an invalid key XML or input too long for the key, returns
      // string.Empty, so callers must treat an empty result as failure.
      try
      {
        CspParameters cspParams = new CspParameters { ProviderType = 1 };
        if (UseMachineKeyStoreForRSA)
          cspParams.Flags = CspProviderFlags.UseMachineKeyStore;

        RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(cspParams);
        rsa.FromXmlString(m_PublicKey);//from an available public key

        byte[] plainBytes = Encoding.Unicode.GetBytes(plainText);
        byte[] encryptedBytes = rsa.Encrypt(plainBytes, false);//using PKCS#1 v1.5 padding

        return EncodeBase64(encryptedBytes);
      }
      catch
      {
        return string.Empty;//something went wrong
      }
    }

    public string CalcHash(string plainText)
    {
      // The text is hashed as UTF-16 bytes. The 32-byte digest always encodes to a 44-character
      // Base64 string.
      byte[] plainBytes = Encoding.Unicode.GetBytes(plainText);
      using (SHA256Managed hash = new SHA256Managed())
      {
        byte[] hashBytes = hash.ComputeHash(plainBytes);
        return EncodeBase64(hashBytes);
      }
    }

    public string CalcHash(Stream plainTextStream)
    {
      using (SHA256Managed hash = new SHA256Managed())
      {
        byte[] hashBytes = hash.ComputeHash(plainTextStream);
        return EncodeBase64(hashBytes);
      }
    }

    public string CalcSignature(Stream inputStream, RSA privateKeyRsa)
    {
      // This cast throws InvalidCastException for any RSA that is not an RSACryptoServiceProvider.
      RSACryptoServiceProvider csp = (RSACryptoServiceProvider)(privateKeyRsa);

      string hash = CalcHash(inputStream);

      byte[] sigBytes = csp.SignData(Encoding.Unicode.GetBytes(hash), new SHA1Managed());

      return EncodeBase64(sigBytes);
    }

    public bool SignatureValid(Stream inputStream, string publicKeyXml, int publicKeySize, string base64EncodedSignature)
    {
      // The hash covers the stream from its current position to the end, so the stream must be
      // positioned as it was when signed. DecodeBase64 throws FormatException on a malformed
      // signature.
      string hash = CalcHash(inputStream);

      byte[] sigBytes = DecodeBase64(base64EncodedSignature);

      RSACryptoServiceProvider csp = new RSACryptoServiceProvider(publicKeySize, GetCspParametersForUserProfile());
      csp.FromXmlString(publicKeyXml);

      return csp.VerifyData(Encoding.Unicode.GetBytes(hash), new SHA1Managed(), sigBytes);
    }

    public static CspParameters GetCspParametersForUserProfile()
    {
      CspParameters csp = new CspParameters(24, null, null);
      if (UseMachineKeyStoreForRSA)
        csp.Flags = CspProviderFlags.UseMachineKeyStore;
      return csp;
    }

    private string EncodeBase64(byte[] encryptedBytes)
    {
      return Convert.ToBase64String(encryptedBytes);
    }

    private byte[] DecodeBase64(string encodedString)
    {
      return Convert.FromBase64String(encodedString);
    }

    private readonly string m_PublicKey;
  }
}
