using System.Xml.Serialization;

namespace Ixvivex.Core.Runtime
{
    /// <summary>
    /// An <see cref="IXmlSerializable"/> that tells the XML namespace, type name and element name it is
    /// written as.
    /// </summary>
    public interface ITypedXmlSerializable : IXmlSerializable
    {
        string XmlSchemaNamespace { get; }

        string XmlTypeName { get; }

        string XmlElementName { get; }
    }
}
