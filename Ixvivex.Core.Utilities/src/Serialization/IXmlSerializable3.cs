/*
 * Contract for objects that read and write their own XML attributes and elements, with the active
 * serializer or deserializer passed in so that nested objects and references can be handled. Each
 * object reports its tag name, schema, namespace, id flag, a namespace transformation map and its
 * instance type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;

namespace Ixvivex.Core.Utilities.Serialization
{
    [Localizable(false)]
    public interface IXmlSerializable3
    {
        string TagName { get; }
        string Schema { get; }
        string Namespace { get; }
        bool IsIdObject { get; }

        IDictionary<string, string> TransformationForNamespace { get; }
        Type InstanceType { get; }

        void ReadXmlElements(XmlReader reader, IXmlDeserializer deserializer);
        void ReadXmlAttributes(XmlReader reader, IXmlDeserializer deserializer);
        void WriteXmlElements(XmlWriter writer, IXmlSerializer serializer);
        void WriteXmlAttributes(XmlWriter writer, IXmlSerializer serializer);
    }
}
