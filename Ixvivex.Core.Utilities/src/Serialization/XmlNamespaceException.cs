/*
 * An XmlException raised by XmlDeserializer when an element's xmlns attribute does not match the
 * object's Namespace; code that catches XmlException also catches it.
 */
namespace Ixvivex.Core.Utilities.Serialization
{
    using System;
    using System.Xml;

    public class XmlNamespaceException : XmlException
    {
        public XmlNamespaceException() : base()
        {
        }

        public XmlNamespaceException(string message)
            : base(message)
        {
        }

        public XmlNamespaceException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
