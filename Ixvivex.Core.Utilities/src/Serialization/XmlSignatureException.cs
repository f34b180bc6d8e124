/*
 * An XmlException thrown by XmlSigningProvider.OnValidationFailed when a signature check fails;
 * VerifyXmlSignature catches it and returns false.
 */
namespace Ixvivex.Core.Utilities.Serialization
{
    using System;
    using System.Xml;

    public class XmlSignatureException : XmlException
    {
        public XmlSignatureException()
            : base()
        {
        }

        public XmlSignatureException(string message)
            : base(message)
        {
        }

        public XmlSignatureException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
