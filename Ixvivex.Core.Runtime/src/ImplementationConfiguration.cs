using System.Xml;
using Ixvivex.Core.Runtime.Xml.Serialization;
using Ixvivex.Core.Utilities;

namespace Ixvivex.Core.Runtime
{
    /// <summary>
    /// The configuration of an extension that registers a class for an interface
    /// (<c>&lt;… interface='...' implementation='...' id='...' /&gt;</c>); the element name is the subclass's.
    /// </summary>
    public abstract class ImplementationConfiguration : XmlSerializableIdentifiable
    {
        /// <summary>
        /// Gets the implementation name of the interface the class is registered for.
        /// </summary>
        public string ServiceInterface { get; private set; }

        /// <summary>
        /// Gets the implementation name of the registered class.
        /// </summary>
        public string Implementation { get; private set; }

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
    }
}
