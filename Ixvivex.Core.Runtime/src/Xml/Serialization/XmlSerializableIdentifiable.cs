/*
 * Adds an id to an XML-serializable object. When the element is read, the id is read with the
 * other attributes, and it is written next to the attributes of the base.
 */
using System;
using System.Xml;
using Ixvivex.Core.Utilities;

namespace Ixvivex.Core.Runtime.Xml.Serialization
{
    /// <summary>
    /// An <see cref="XmlSerializable"/> with an id, read from and written to the attribute <c>id</c>.
    /// </summary>
    [Serializable]
    public abstract class XmlSerializableIdentifiable : XmlSerializable, IIdentifiable<string>
    {
        public const string XmlAttributeId = "id";

        protected XmlSerializableIdentifiable()
        {
        }

        protected XmlSerializableIdentifiable(string id)
        {
            Id = id;
        }

        public string Id { get; set; }

        protected override void ReadXmlAttributes(XmlReader reader)
        {
            base.ReadXmlAttributes(reader);
            // Reading always assigns Id from the attribute, replacing any id that was passed to
            // the constructor.
            Id = reader.ReadOptionalAttributeString(XmlAttributeId);
        }

        protected override void WriteXmlAttributes(XmlWriter writer)
        {
            base.WriteXmlAttributes(writer);
            writer.TryWriteAttributeString(XmlAttributeId, Id);
        }
    }
}
