using System.Xml;
using Ixvivex.Core.Runtime.Xml.Serialization;
using Ixvivex.Core.Utilities;

namespace Ixvivex.Core.Runtime
{
    /// <summary>
    /// The configuration of a service extension (<c>&lt;service interface='...' implementation='...' id='...' /&gt;</c>),
    /// as written by <see cref="ServiceAttribute"/>.
    /// </summary>
    public sealed class ServiceConfiguration : XmlSerializableIdentifiable
    {
        public const string XmlElementName = "service";

        /// <summary>
        /// Gets the implementation name of the service interface.
        /// </summary>
        public string ServiceInterface { get; private set; }

        /// <summary>
        /// Gets the implementation name of the service class.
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
            return string.Format("Service {0} ({1}: {2})", Id, ServiceInterface, Implementation);
        }
    }
}
