// Stands in for Infralution.Licensing.Forms.EncryptedLicense (third-party licensing library, not
// served): a licence key that only counts once its signature checks out against the product's
// public RSA key.
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;

namespace Infralution.Licensing.Forms
{
    /// <summary>
    /// A checked licence key with the serial number and product info it carries.
    /// </summary>
    [Serializable]
    public class EncryptedLicense : License, ISerializable
    {
        internal EncryptedLicense(string licenseKey, int serialNo, string productInfo)
        {
            Key = licenseKey;
            SerialNo = serialNo;
            ProductInfo = productInfo;
        }

        protected EncryptedLicense(SerializationInfo info, StreamingContext context)
            : this(info.GetString("LicenseKey"), info.GetInt32("SerialNo"), info.GetString("ProductInfo"))
        {
        }

        public override string LicenseKey
        {
            get { return Key; }
        }

        public int SerialNo { get; internal set; }

        public string ProductInfo { get; internal set; }

        internal string Key { get; set; }

        public override void Dispose()
        {
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("LicenseKey", Key);
            info.AddValue("SerialNo", SerialNo);
            info.AddValue("ProductInfo", ProductInfo);
        }

        /// <summary>
        /// The key is hex in groups of four ("XXXX-XXXX-..."). Its bytes are an RSA/SHA-256
        /// signature as long as the key's modulus, then the serial number (4 bytes, big-endian) and
        /// the product info (UTF-8); the signature covers the product name followed by those bytes.
        /// Returns null unless the signature checks out against rsaKeyValue.
        /// </summary>
        internal static EncryptedLicense Decode(string licenseKey, string productName, string rsaKeyValue)
        {
            if (string.IsNullOrEmpty(licenseKey) || rsaKeyValue == null)
            {
                return null;
            }
            try
            {
                string hex = licenseKey.Trim().Replace("-", "");
                if (hex.Length % 2 != 0)
                {
                    return null;
                }
                var key = new byte[hex.Length / 2];
                for (int i = 0; i < key.Length; i++)
                {
                    key[i] = Convert.ToByte(hex.Substring(2 * i, 2), 16);
                }
                using (var rsa = LicenseUtilities.CreateRsa(rsaKeyValue))
                {
                    int signatureLength = rsa.KeySize / 8;
                    if (key.Length < signatureLength + 4)
                    {
                        return null;
                    }
                    byte[] name = Encoding.UTF8.GetBytes(productName ?? string.Empty);
                    var signature = new byte[signatureLength];
                    var data = new byte[name.Length + key.Length - signatureLength];
                    Array.Copy(key, signature, signatureLength);
                    Array.Copy(name, data, name.Length);
                    Array.Copy(key, signatureLength, data, name.Length, key.Length - signatureLength);
                    if (!rsa.VerifyData(data, "SHA256", signature))
                    {
                        return null;
                    }
                    int serialNo = (key[signatureLength] << 24) | (key[signatureLength + 1] << 16) |
                                   (key[signatureLength + 2] << 8) | key[signatureLength + 3];
                    string productInfo = Encoding.UTF8.GetString(key, signatureLength + 4, key.Length - signatureLength - 4);
                    return new EncryptedLicense(licenseKey, serialNo, productInfo);
                }
            }
            catch (FormatException)
            {
                return null;
            }
            catch (CryptographicException)
            {
                return null;
            }
        }
    }
}
