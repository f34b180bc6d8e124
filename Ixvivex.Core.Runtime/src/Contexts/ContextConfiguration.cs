/*
 * Holds a context's configuration values and maps them to and from the XML attributes of a
 * "context" element. ReadXmlAttributes and WriteXmlAttributes first let the base class handle its
 * own attributes. They then process name, description, parentId and implementation, in that order.
 * The properties are plain fields with no validation.
 */
using System;
using System.ComponentModel;
using System.Xml;
using System.Xml.Schema;
using Ixvivex.Core.Utilities;

namespace Ixvivex.Core.Runtime.Contexts
{
    public sealed class ContextConfiguration : ConfigurationElement, IContextConfiguration
    {
        private string m_Name;
        private string m_Description;
        private string m_ParentId;

        #region Constructor

        /// <summary>
        /// Leaves the id to the base class default, so the values have to be set afterwards through
        /// the properties.
        /// </summary>
        public ContextConfiguration()
        {
        }

        public ContextConfiguration([Localizable(false)] string id)
            : base(id)
        {
        }

        #endregion

        #region INamedHandleObject Members

        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public string Description
        {
            get { return m_Description; }
            set { m_Description = value; }
        }

        #endregion

        public string ParentId
        {
            get { return m_ParentId; }
            set { m_ParentId = value; }
        }

        protected override string GetXmlSchemaNamespace()
        {
            return "http://www.platform.example/release/0.3/schemas/Bundle.xsd";
        }

        protected override string GetXmlTypeName()
        {
            return XmlTypeName;
        }

        protected override string GetXmlElementName()
        {
            return XmlElementName;
        }

        protected override XmlSchema GetXmlSchema()
        {
            throw new NotImplementedException();
        }

        protected override void ReadXmlAttributes(XmlReader reader)
        {
            base.ReadXmlAttributes(reader);

            // Name is read as a required attribute and the other three as optional ones, matching
            // how WriteXmlAttributes writes them.
            Name = XmlUtils.ReadRequiredAttributeString(reader, "name");
            Description = XmlUtils.ReadOptionalAttributeString(reader, "description");
            ParentId = XmlUtils.ReadOptionalAttributeString(reader, "parentId");
            // Implementation holds a type name as a string; ContextAttribute fills it with an
            // assembly-qualified name.
            Implementation = XmlUtils.ReadOptionalAttributeString(reader, "implementation");
        }

        protected override void WriteXmlAttributes(XmlWriter writer)
        {
            base.WriteXmlAttributes(writer);

            XmlUtils.WriteRequiredAttributeString(writer, "name", Name);
            XmlUtils.TryWriteAttributeString(writer, "description", Description);
            XmlUtils.TryWriteAttributeString(writer, "parentId", ParentId);
            XmlUtils.TryWriteAttributeString(writer, "implementation", Implementation);
        }

        public override string ToString()
        {
            // Returns only the Id, unlike Context.ToString, which prefers the name.
            return Id;
        }

        public const string XmlTypeName = "ContextConfiguration";
        /// <summary>
        /// The element name that ContextAttribute uses when it serializes a generated
        /// configuration.
        /// </summary>
        public const string XmlElementName = "context";
        public const string XmlSchemaResourceName = "Platform.Runtime.Schemas.ContextConfiguration.xsd";

        private string m_Implementation;
        public string Implementation 
        {
            get { return m_Implementation; }
            set { m_Implementation = value; }
        }
    }
}
