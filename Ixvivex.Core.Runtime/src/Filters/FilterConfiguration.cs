/*
 * Reads and writes a filter contribution as one XML element. Its name, interface and
 * implementation attributes map directly onto the three IFilterProvider properties. The overrides
 * give the XmlSerializable base the element name and the attribute handling.
 */
using System.Xml;
using Ixvivex.Core.Runtime.Xml.Serialization;

namespace Ixvivex.Core.Runtime.Filters
{
    /// <summary>
    /// A filter contribution read from its XML element:
    /// <c>&lt;filter name='...' interface='...' implementation='...' /&gt;</c>.
    /// </summary>
    public sealed class FilterConfiguration : XmlSerializable, IFilterProvider
    {
        public const string XmlElementName = "filter";

        public string Name { get; set; }

        public string Interface { get; set; }

        public string Implementation { get; set; }

        protected override string GetXmlElementName()
        {
            return XmlElementName;
        }

        protected override void ReadXmlAttributes(XmlReader reader)
        {
            // GetAttribute returns null for a missing attribute, so an absent attribute leaves its
            // property null. Nothing is validated here.
            Name = reader.GetAttribute("name");
            Interface = reader.GetAttribute("interface");
            Implementation = reader.GetAttribute("implementation");
        }

        protected override void WriteXmlAttributes(XmlWriter writer)
        {
            writer.WriteAttributeString("name", Name);
            writer.WriteAttributeString("interface", Interface);
            writer.WriteAttributeString("implementation", Implementation);
        }
    }
}
