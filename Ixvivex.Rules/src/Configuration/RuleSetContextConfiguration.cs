/*
 * Maps a named context to an ordered, duplicate-free list of rule ids, read from and written to a
 * ruleSetContext XML element. The required context attribute is read with the base attributes, and
 * each child rule element contributes its required id attribute. Writing emits the same shape, so
 * a written element reads back to the same ids.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Utilities;

namespace Ixvivex.Rules.Configuration
{
    public class RuleSetContextConfiguration : ConfigurationElement, IRuleSetContextConfiguration
    {
        public const string XmlAttributeContext = "context";
        public const string XmlAttributeId = "id";
        public const string XmlElementRule = "rule";
        public const string XmlElementName = "ruleSetContext";
        public const string XmlTypeName = "RuleSetContext";
        public const string XmlSchemaResourceName = "Ixvivex.Rules.Schemas.RuleSetContextConfiguration.xsd";

        /// <summary>
        /// Read-only view handed out by RuleIds, built once in the constructor around m_RuleIds;
        /// the namespace is spelled out because System.Collections.Generic, also imported, has a
        /// type of the same name.
        /// </summary>
        private readonly Core.Utilities.IReadOnlyCollection<string> m_ReadOnlyRuleIds;
        private readonly List<string> m_RuleIds = new List<string>();

        public RuleSetContextConfiguration()
        {
            m_ReadOnlyRuleIds = new ReadOnlyCollection<string>(m_RuleIds);
        }


        #region IRuleSetContextConfiguration implementation

        public string Context { get; private set; }
        public Core.Utilities.IReadOnlyCollection<string> RuleIds { get {  return m_ReadOnlyRuleIds; } }
        #endregion

        #region Xml elements
        protected override string GetXmlSchemaNamespace()
        {
            return BundleConfiguration.XmlSchemaNamespace;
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
            return XmlUtils.GetSchema(typeof(RuleSetContextConfiguration).Assembly, XmlSchemaResourceName);
        }

        protected override void ReadXmlAttributes(XmlReader reader)
        {
            base.ReadXmlAttributes(reader);
            Context = XmlUtils.ReadRequiredAttributeString(reader, XmlAttributeContext);
        }

        protected override void ReadXmlElements(XmlReader reader)
        {
            base.ReadXmlElements(reader);
            // Consumes consecutive rule elements and stops at the first node that is not a rule
            // start tag, such as the parent's end tag. Ids are appended to any already read,
            // because the list is never cleared.
            while (reader.IsStartElement(XmlElementRule))
            {
                var ruleId = XmlUtils.ReadRequiredAttributeString(reader, XmlAttributeId);
                // Duplicates keep their first position: ids a, b, a yield [a, b].
                if (m_RuleIds.Contains(ruleId) == false) { m_RuleIds.Add(ruleId); }

                // IsEmptyElement must be captured before ReadStartElement moves the reader. A
                // <rule/> has no end tag to read, while <rule></rule> does, and content inside a
                // rule element would make ReadEndElement throw.
                var isEmptyElement = reader.IsEmptyElement;
                reader.ReadStartElement(XmlElementRule);
                if (isEmptyElement == false) { reader.ReadEndElement(); }
            }
        }

        protected override void WriteXmlAttributes(XmlWriter writer)
        {
            base.WriteXmlAttributes(writer);
            XmlUtils.WriteRequiredAttributeString(writer, XmlAttributeContext, Context);
        }

        protected override void WriteXmlElements(XmlWriter writer)
        {
            base.WriteXmlElements(writer);
            foreach (var ruleId in RuleIds)
            {
                // Each id becomes an empty rule element carrying only the id attribute.
                writer.WriteStartElement(XmlElementRule);
                writer.WriteAttributeString(XmlAttributeId, ruleId);
                writer.WriteEndElement();
            }
        }
        #endregion
    }
}
