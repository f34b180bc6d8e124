/*
 * Contract for an object that writes and reads its own XML attributes and elements directly on an
 * XmlWriter or XmlReader, with no serializer passed in.
 */
using System.Xml;
using System.Xml.Serialization;

namespace Ixvivex.Core.Utilities.Serialization
{
    public interface IXmlSerializable2
    {
        string TagName { get; }
        bool IsIdObject { get; }

        void WriteXmlAttributes(XmlWriter w);
        void WriteXmlElements(XmlWriter w);
        void ReadXmlAttributes(XmlReader r);
        void ReadXmlElements(XmlReader r);
    }
}
