/*
 * Reads one converter declaration from an XML element named "expression" in the bundle schema
 * namespace. The declaration holds an operator name and a converter name. ReadXmlAttributes reads
 * the base attributes first, then requires both the "operator" and "converter" attributes, so
 * either one missing fails the read.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Ixvivex.Core.Utilities;

namespace Ixvivex.Core.Runtime.Internal.Expressions.Converters
{
    [LabelDecorator("expressionConfiguration.labeler", "Operator", "Converter", IconId = "defaulticons.text_letter_omega.png")]
    [Serializable]
    [XmlRoot(XmlElementName,
            Namespace = "http://www.ixvivex.org/release/0.3/schemas/Bundle.xsd",
            DataType = XmlTypeName,
            IsNullable = false)]
    public sealed class ElementConverterConfiguration : ConfigurationElement
    {
        private const string XmlElementName = "expression";
        private const string XmlTypeName = "ExpressionConfiguration";

        public ElementConverterConfiguration(string id, string operatorName, string converter)
        {
            Operator = operatorName;
            Converter = converter;
            Id = id;
        }

        /// <summary>
        /// The parameterless constructor is needed for XML deserialization; Operator and Converter
        /// stay null until ReadXmlAttributes fills them.
        /// </summary>
        public ElementConverterConfiguration()
        {
        }

        public string Operator { get; private set; }

        public string Converter { get; private set; }

        protected override string GetXmlSchemaNamespace()
        {
            // This literal repeats the XmlRoot namespace, so the two must be changed together.
            return "http://www.ixvivex.org/release/0.3/schemas/Bundle.xsd";
        }

        protected override string GetXmlTypeName()
        {
            return XmlTypeName;
        }

        protected override string GetXmlElementName()
        {
            return XmlElementName;
        }

        protected override void ReadXmlAttributes(XmlReader reader)
        {
            base.ReadXmlAttributes(reader);

            Operator = XmlUtils.ReadRequiredAttributeString(reader, "operator");
            Converter = XmlUtils.ReadRequiredAttributeString(reader,"converter");
        }
    }
}
