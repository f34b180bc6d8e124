using System.Xml;
using Ixvivex.Core.Runtime.Xml.Serialization;
using Ixvivex.Core.Utilities;

namespace Ixvivex.Core.Runtime
{
    /// <summary>
    /// The configuration of a component extension (<c>&lt;component interface='...' implementation='...' id='...' /&gt;</c>).
    /// </summary>
    public sealed class ComponentConfiguration : XmlSerializableIdentifiable
    {
        public const string XmlElementName = "component";

        /// <summary>
        /// Gets the implementation name of the contract the component is registered for.
        /// </summary>
        public string ServiceInterface { get; private set; }

        /// <summary>
        /// Gets the implementation name of the component's class.
        /// </summary>
        public string Implementation { get; private set; }

        protected override string GetXmlElementName()
        {
            return XmlElementName;
        }

        protected override void ReadXmlAttributes(XmlReader reader)
        {
            base.ReadXmlAttributes(reader);
            ServiceInterface = XmlUtils.ReadRequiredAttributeString(reader, "interface");
            Implementation = XmlUtils.ReadRequiredAttributeString(reader, "implementation");
        }

        protected override void WriteXmlAttributes(XmlWriter writer)
        {
            base.WriteXmlAttributes(writer);
            XmlUtils.WriteRequiredAttributeString(writer, "interface", ServiceInterface);
            XmlUtils.WriteRequiredAttributeString(writer, "implementation", Implementation);
        }

        public override string ToString()
        {
            return string.Format("Component {0} ({1}: {2})", Id, ServiceInterface, Implementation);
        }
    }
}
