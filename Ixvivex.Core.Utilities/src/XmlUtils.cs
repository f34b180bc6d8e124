using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Ixvivex.Core.Utilities.Properties;

namespace Ixvivex.Core.Utilities
{
    /// <summary>
    /// Helpers for reading and writing the XML of <see cref="IXmlSerializable"/> configurations: attributes,
    /// elements, element lists, schemas and reader/writer settings.
    /// </summary>
    /// <remarks>
    /// As with <see cref="IXmlSerializable"/>, <c>ReadXml</c> reads a whole element (start tag, content and end
    /// tag), while <c>WriteXml</c> writes only the attributes and content of the element its caller has started.
    /// </remarks>
    public static class XmlUtils
    {
        #region Attributes

        /// <summary>
        /// Reads an attribute of the current element.
        /// </summary>
        /// <returns>The attribute value, or <c>null</c> when the attribute is missing.</returns>
        public static string ReadAttribute(this XmlReader reader, string name)
        {
            return reader.GetAttribute(name);
        }

        /// <summary>
        /// Reads an optional attribute of the current element.
        /// </summary>
        /// <returns>The attribute value, or <c>null</c> when the attribute is missing.</returns>
        public static string ReadOptionalAttributeString(this XmlReader reader, string name)
        {
            return reader.GetAttribute(name);
        }

        /// <summary>
        /// Reads a required attribute of the current element.
        /// </summary>
        /// <exception cref="XmlException">The attribute is missing.</exception>
        public static string ReadRequiredAttributeString(this XmlReader reader, string name)
        {
            var value = reader.GetAttribute(name);
            if (value == null)
                throw new XmlException(string.Format(Resources.ReadRequiredAttributeStringFailedFMT, name, reader.Name));

            return value;
        }

        /// <summary>
        /// Reads an attribute of the current element, if present.
        /// </summary>
        public static bool TryReadAttributeString(this XmlReader reader, string name, out string value)
        {
            value = reader.GetAttribute(name);
            return value != null;
        }

        /// <summary>
        /// Reads a boolean attribute (<c>true</c>/<c>false</c>/<c>1</c>/<c>0</c>) of the current element.
        /// </summary>
        /// <returns>The value, or <c>false</c> when the attribute is missing.</returns>
        public static bool ReadAttributeAsBoolean(this XmlReader reader, string name)
        {
            bool value;
            return TryReadAttributeBoolean(reader, name, out value) && value;
        }

        /// <summary>
        /// Reads an optional boolean attribute of the current element.
        /// </summary>
        /// <returns>The value, or <c>false</c> when the attribute is missing.</returns>
        public static bool ReadOptionalAttributeBoolean(this XmlReader reader, string name)
        {
            return ReadAttributeAsBoolean(reader, name);
        }

        /// <summary>
        /// Reads a boolean attribute of the current element, if present.
        /// </summary>
        public static bool TryReadAttributeBoolean(this XmlReader reader, string name, out bool value)
        {
            value = false;
            var text = reader.GetAttribute(name);
            if (string.IsNullOrEmpty(text))
                return false;

            value = XmlConvert.ToBoolean(text.Trim().ToLowerInvariant());
            return true;
        }

        /// <summary>
        /// Reads an integer attribute of the current element.
        /// </summary>
        /// <returns>The value, or <c>0</c> when the attribute is missing.</returns>
        public static int ReadAttributeAsInt32(this XmlReader reader, string name)
        {
            var text = reader.GetAttribute(name);
            return string.IsNullOrEmpty(text) ? 0 : XmlConvert.ToInt32(text);
        }

        /// <summary>
        /// Reads an enumeration attribute (a value name, case-insensitive) of the current element.
        /// </summary>
        /// <returns>The value, or the default value of <paramref name="enumType"/> when the attribute is missing.</returns>
        public static object ReadAttributeAsEnum(Type enumType, XmlReader reader, string name)
        {
            var text = reader.GetAttribute(name);
            return string.IsNullOrEmpty(text) ? Activator.CreateInstance(enumType) : Enum.Parse(enumType, text, true);
        }

        /// <summary>
        /// Reads an enumeration attribute (a value name, case-insensitive) of the current element.
        /// </summary>
        /// <returns>The value, or <c>default(T)</c> when the attribute is missing.</returns>
        public static T ReadAttributeAsEnum<T>(this XmlReader reader, string name)
        {
            return (T)ReadAttributeAsEnum(typeof(T), reader, name);
        }

        /// <summary>
        /// Reads an optional enumeration attribute (a value name, case-insensitive) of the current element.
        /// </summary>
        /// <returns>The value, or <paramref name="defaultValue"/> when the attribute is missing.</returns>
        public static T ReadOptionalAttributeAsEnum<T>(this XmlReader reader, string name, T defaultValue)
        {
            var text = reader.GetAttribute(name);
            return string.IsNullOrEmpty(text) ? defaultValue : (T)Enum.Parse(typeof(T), text, true);
        }

        /// <summary>
        /// Writes a string attribute; a <c>null</c> value is not written.
        /// </summary>
        public static void WriteAttribute(this XmlWriter writer, string name, string value)
        {
            if (value != null)
                writer.WriteAttributeString(name, value);
        }

        /// <summary>
        /// Writes a boolean attribute.
        /// </summary>
        public static void WriteAttribute(this XmlWriter writer, string name, bool value)
        {
            writer.WriteAttributeString(name, XmlConvert.ToString(value));
        }

        /// <summary>
        /// Writes an integer attribute.
        /// </summary>
        public static void WriteAttribute(this XmlWriter writer, string name, int value)
        {
            writer.WriteAttributeString(name, XmlConvert.ToString(value));
        }

        /// <summary>
        /// Writes an enumeration attribute (the value name).
        /// </summary>
        public static void WriteAttributeAsEnum<T>(this XmlWriter writer, string name, T value)
        {
            writer.WriteAttributeString(name, value.ToString());
        }

        /// <summary>
        /// Writes an attribute unless the value is <c>null</c> or empty.
        /// </summary>
        /// <returns><c>True</c> when the attribute has been written.</returns>
        public static bool TryWriteAttributeString(this XmlWriter writer, string name, string value)
        {
            if (string.IsNullOrEmpty(value))
                return false;

            writer.WriteAttributeString(name, value);
            return true;
        }

        /// <summary>
        /// Writes a required attribute.
        /// </summary>
        /// <exception cref="ArgumentNullException">The value is <c>null</c>.</exception>
        public static void WriteRequiredAttributeString(this XmlWriter writer, string name, string value)
        {
            if (value == null)
                throw new ArgumentNullException("value", string.Format(Resources.ReadRequiredAttributeStringFailedFMT, name, string.Empty));

            writer.WriteAttributeString(name, value);
        }

        #endregion

        #region Elements

        /// <summary>
        /// Reads a localizable string element (<c>&lt;name&gt;text&lt;/name&gt;</c>); its text may be a
        /// translation id (<c>{translate::id}</c>), which is localized by its users.
        /// </summary>
        /// <exception cref="XmlException">The element is missing.</exception>
        public static string ReadLocalizableStringElement(string elementName, string ns, XmlReader reader)
        {
            return ReadLocalizableStringElement(elementName, ns, reader, false);
        }

        /// <summary>
        /// Reads a localizable string element (<c>&lt;name&gt;text&lt;/name&gt;</c>) in no or in the given namespace.
        /// </summary>
        /// <param name="elementName">The local name of the element.</param>
        /// <param name="ns">The namespace of the element.</param>
        /// <param name="reader">The reader, positioned at the element.</param>
        /// <param name="optional">Whether the element may be missing; then <c>null</c> is returned.</param>
        /// <exception cref="XmlException">The element is missing and not optional.</exception>
        public static string ReadLocalizableStringElement(string elementName, string ns, XmlReader reader, bool optional)
        {
            if (reader.MoveToContent() == XmlNodeType.Element && reader.LocalName == elementName
                && (string.IsNullOrEmpty(reader.NamespaceURI) || reader.NamespaceURI == ns))
            {
                return reader.ReadElementContentAsString();
            }

            if (optional)
                return null;

            throw new XmlException(string.Format(Resources.ReadLocalizableStringElementFailed, elementName, ns));
        }

        /// <summary>
        /// Writes a localizable string element; a <c>null</c> value is not written.
        /// </summary>
        public static void WriteLocalizableStringElement(string elementName, string ns, XmlWriter writer, string value)
        {
            if (value != null)
                writer.WriteElementString(elementName, ns, value);
        }

        /// <summary>
        /// Reads an element into a new instance of <typeparamref name="T"/>.
        /// </summary>
        /// <exception cref="XmlException">The reader is not at an element of that name.</exception>
        public static T ReadElement<T>(XmlReader reader, string elementName) where T : IXmlSerializable, new()
        {
            if (!reader.IsStartElement(elementName))
                throw new XmlException(string.Format(CultureInfo.InvariantCulture, "Expected element '{0}', found '{1}'.",
                                                     elementName, reader.Name));

            var element = new T();
            element.ReadXml(reader);
            return element;
        }

        /// <summary>
        /// Writes an element holding <paramref name="value"/>.
        /// </summary>
        public static void WriteElement<T>(XmlWriter writer, string elementName, T value) where T : IXmlSerializable
        {
            writer.WriteStartElement(elementName);
            value.WriteXml(writer);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Reads a container element (<c>&lt;container&gt;&lt;element/&gt;...&lt;/container&gt;</c>) and adds its
        /// elements to <paramref name="list"/>. Nothing is read when the reader is not at the container element.
        /// </summary>
        public static void ReadElementsIntoList<T>(XmlReader reader, string containerElementName, string elementName,
                                                   ICollection<T> list) where T : IXmlSerializable, new()
        {
            if (!reader.IsStartElement(containerElementName))
                return;

            if (reader.IsEmptyElement)
            {
                reader.Read();
                return;
            }

            reader.ReadStartElement();
            while (reader.IsStartElement(elementName))
            {
                list.Add(ReadElement<T>(reader, elementName));
            }
            reader.ReadEndElement();
        }

        /// <summary>
        /// Writes a container element holding one element per item of <paramref name="list"/>.
        /// </summary>
        public static void WriteElementsFromList<T>(XmlWriter writer, string containerElementName, string elementName,
                                                    IEnumerable<T> list) where T : IXmlSerializable
        {
            writer.WriteStartElement(containerElementName);
            foreach (var item in list)
            {
                WriteElement(writer, elementName, item);
            }
            writer.WriteEndElement();
        }

        #endregion

        #region Whole documents

        /// <summary>
        /// Creates an instance of <typeparamref name="T"/> from its XML.
        /// </summary>
        public static T CreateFromXml<T>(string xml) where T : IXmlSerializable, new()
        {
            var instance = new T();
            Deserialize(xml, instance);
            return instance;
        }

        /// <summary>
        /// Reads XML into an existing instance.
        /// </summary>
        public static void Deserialize(string xml, IXmlSerializable instance)
        {
            if (instance == null)
                throw new ArgumentNullException("instance");

            using (var reader = XmlReader.Create(new StringReader(xml), CreateFragmentReaderSettings()))
            {
                reader.MoveToContent();
                instance.ReadXml(reader);
            }
        }

        /// <summary>
        /// Writes an instance as an element of the given name (in the namespace of the <see cref="XmlRootAttribute"/>
        /// of its type, if any) and returns the XML.
        /// </summary>
        public static string Serialize(string elementName, IXmlSerializable instance)
        {
            if (instance == null)
                throw new ArgumentNullException("instance");

            var root = (XmlRootAttribute)Attribute.GetCustomAttribute(instance.GetType(), typeof(XmlRootAttribute));
            var builder = new StringBuilder();
            using (var writer = XmlWriter.Create(builder, new XmlWriterSettings {OmitXmlDeclaration = true, ConformanceLevel = ConformanceLevel.Fragment}))
            {
                writer.WriteStartElement(elementName, root == null ? string.Empty : root.Namespace ?? string.Empty);
                instance.WriteXml(writer);
                writer.WriteEndElement();
            }

            return builder.ToString();
        }

        #endregion

        #region Schemas and settings

        /// <summary>
        /// Loads an XML schema embedded in an assembly.
        /// </summary>
        /// <exception cref="ArgumentException">The resource does not exist.</exception>
        public static XmlSchema GetSchema(Assembly assembly, string resourceName)
        {
            if (assembly == null)
                throw new ArgumentNullException("assembly");

            using (var stream = assembly.GetManifestResourceStream(resourceName))
            {
                if (stream == null)
                    throw new ArgumentException(string.Format(Resources.GetSchemaResourceNotFoundFMT, resourceName,
                                                              assembly.GetName().Name));

                return GetSchema(stream);
            }
        }

        /// <summary>
        /// Loads an XML schema from a stream.
        /// </summary>
        public static XmlSchema GetSchema(Stream stream)
        {
            if (stream == null)
                throw new ArgumentNullException("stream");

            return XmlSchema.Read(stream, null);
        }

        /// <summary>
        /// Creates reader settings for XML fragments, skipping comments and whitespace, validating against the
        /// given schemas (if any).
        /// </summary>
        public static XmlReaderSettings CreateFragmentReaderSettings(params XmlSchema[] schemas)
        {
            var settings = new XmlReaderSettings
                               {
                                   ConformanceLevel = ConformanceLevel.Fragment,
                                   IgnoreComments = true,
                                   IgnoreWhitespace = true,
                                   IgnoreProcessingInstructions = true
                               };

            if (schemas != null && schemas.Length > 0)
            {
                foreach (var schema in schemas)
                    settings.Schemas.Add(schema);
                settings.ValidationType = ValidationType.Schema;
            }

            return settings;
        }

        /// <summary>
        /// Creates reader settings for whole documents without validation, skipping comments and whitespace.
        /// </summary>
        public static XmlReaderSettings CreateNonValidatingDocumentReaderSettings()
        {
            return new XmlReaderSettings
                       {
                           ConformanceLevel = ConformanceLevel.Document,
                           IgnoreComments = true,
                           IgnoreWhitespace = true,
                           ValidationType = ValidationType.None
                       };
        }

        /// <summary>
        /// Creates writer settings for whole, indented UTF-8 documents.
        /// </summary>
        public static XmlWriterSettings CreateDocumentWriterSettings()
        {
            return new XmlWriterSettings
                       {
                           ConformanceLevel = ConformanceLevel.Document,
                           Encoding = new UTF8Encoding(false),
                           Indent = true
                       };
        }

        #endregion
    }
}
