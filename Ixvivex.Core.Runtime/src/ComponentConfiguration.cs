namespace Ixvivex.Core.Runtime
{
    /// <summary>
    /// The configuration of a component extension (<c>&lt;component interface='...' implementation='...' id='...' /&gt;</c>).
    /// </summary>
    public sealed class ComponentConfiguration : ImplementationConfiguration
    {
        public const string XmlElementName = "component";

        protected override string GetXmlElementName()
        {
            return XmlElementName;
        }

        public override string ToString()
        {
            return string.Format("Component {0} ({1}: {2})", Id, ServiceInterface, Implementation);
        }
    }
}
