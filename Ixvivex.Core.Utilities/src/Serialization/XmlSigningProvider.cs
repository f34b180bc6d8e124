/*
 * Produces and checks detached XML digital signatures over a whole document using RSA. SignXml
 * loads the document, signs it with a key supplied by a delegate, and writes only the Signature
 * element to a separate stream. VerifyXmlSignature loads the document and that signature, then
 * checks it against a public key given as an RSA XML key string. Because the signed reference has
 * no enveloped-signature transform, the signature has to stay outside the document it covers.
 */
namespace Ixvivex.Core.Utilities.Serialization
{
    using System;
    using System.IO;
    using System.Security;
    using System.Security.Cryptography;
    using System.Security.Cryptography.Xml;
    using System.Text;
    using System.Xml;
    using Ixvivex.Core.Utilities.Properties;

    public class XmlSigningProvider : IXmlSigningProvider
    {
        private readonly int m_KeySize;
        /// <summary>
        /// Called on each SignXml, so the private key is obtained only when a signature is made.
        /// </summary>
        private readonly GetPrivateKeyDelegate m_GetPrivateKeyDelegate;
        private readonly string m_PublicKey;

        public XmlSigningProvider(GetPrivateKeyDelegate getPrivateKeyDelegate, int keySize, string publicKey)
        {
            if (getPrivateKeyDelegate == null)
            {
                throw new ArgumentNullException("getPrivateKeyDelegate");
            }

            if (string.IsNullOrEmpty(publicKey))
            {
                throw new ArgumentNullException("publicKey");
            }

            // Only very small sizes are rejected here. The size is checked against the RSA
            // provider's legal range only during verification.
            if (keySize < 2)
            {
                throw new ArgumentException("The keySize is not valid.");
            }

            this.m_GetPrivateKeyDelegate = getPrivateKeyDelegate;
            this.m_KeySize = keySize;
            this.m_PublicKey = publicKey;
        }

        public void SignXml(System.IO.Stream inputXmlStream, System.IO.Stream outputXmlSignatureStream)
        {
            if (inputXmlStream == null)
            {
                throw new ArgumentNullException("inputXmlStream");
            }

            if (!inputXmlStream.CanRead)
            {
                throw new ArgumentException("Can not read from input stream.");
            }

            if (outputXmlSignatureStream == null)
            {
                throw new ArgumentNullException("outputXmlSignatureStream");
            }

            if (!outputXmlSignatureStream.CanWrite)
            {
                throw new ArgumentException("Cannot write to output stream.");
            }

            Reference reference = new Reference();

            XmlDocument xmldoc = new XmlDocument();
            // Whitespace is kept because it is part of the signed content. Verification loads the
            // document the same way so that both sides hash identical text.
            xmldoc.PreserveWhitespace = true;
            xmldoc.Load(inputXmlStream);

            SignedXml signedXml = new SignedXml(xmldoc);

            // An empty URI refers to the whole containing document, and the C14N transform
            // canonicalizes it before hashing.
            reference.Uri = string.Empty;
            reference.AddTransform(new XmlDsigC14NTransform());

            signedXml.SigningKey = this.m_GetPrivateKeyDelegate();

            signedXml.AddReference(reference);

            signedXml.ComputeSignature();

            XmlElement xmldigitalSignature = signedXml.GetXml();

            // The encoding writes UTF-8 without a byte order mark.
            using (XmlTextWriter writer = new XmlTextWriter(outputXmlSignatureStream, new UTF8Encoding(false)))
            {
                xmldigitalSignature.WriteTo(writer);
                writer.Close();
            }
        }

        public bool VerifyXmlSignature(System.IO.Stream inputXmlStream, System.IO.Stream inputSignatureStream)
        {
            // Any exception, including a failed check reported by OnValidationFailed throwing,
            // results in false. An override of OnValidationFailed that returns normally makes the
            // method return true.
            try
            {
                XmlDocument xmldigitalSignature = new XmlDocument();
                xmldigitalSignature.Load(inputSignatureStream);

                XmlDocument xmldoc = new XmlDocument();
                xmldoc.PreserveWhitespace = true;
                xmldoc.Load(inputXmlStream);

                SignedXml signedXml = new SignedXml(xmldoc);
                // Only the first element named Signature in the signature stream is used; if there
                // is none, the cast of null fails later and the method returns false.
                signedXml.LoadXml((XmlElement)xmldigitalSignature.GetElementsByTagName("Signature")[0]);

                RSA key;
                TryCreateAndInitializeRSAKey(this.m_KeySize, this.m_PublicKey, out key);

                if (!signedXml.CheckSignature(key))
                {
                    this.OnValidationFailed(signedXml);
                }
            }
            catch
            {
                return false;
            }

            return true;
        }

        protected virtual void OnValidationFailed(SignedXml signedXml)
        {
            throw new XmlSignatureException(Resources.OnValidationFailed);
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException when keySize lies outside the first legal key size
        /// range of RSACryptoServiceProvider. Otherwise it creates a key of that size and loads the
        /// public key parameters from the XML string.
        /// </summary>
        protected static void TryCreateAndInitializeRSAKey(int keySize, string keyXmlParameter, out RSA key)
        {
            RSA rsaForVerification = new RSACryptoServiceProvider();
            if (rsaForVerification.LegalKeySizes[0].MinSize > keySize || rsaForVerification.LegalKeySizes[0].MaxSize < keySize)
            {
                throw new ArgumentOutOfRangeException("keySize", keySize, string.Format("Keysize out of range for RSA encryption. Valid values must be between {0} and {1}.", rsaForVerification.LegalKeySizes[0].MinSize, rsaForVerification.LegalKeySizes[0].MaxSize));
            }

            key = new RSACryptoServiceProvider(keySize);
            key.FromXmlString(keyXmlParameter);
        }
    }
}
