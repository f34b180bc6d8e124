namespace Ixvivex.Core.Runtime
{
    /// <summary>
    /// The configuration of a service extension (<c>&lt;service interface='...' implementation='...' id='...' /&gt;</c>),
    /// as written by <see cref="ServiceAttribute"/>.
    /// </summary>
    public sealed class ServiceConfiguration : ImplementationConfiguration
    {
        public const string XmlElementName = "service";

        protected override string GetXmlElementName()
        {
            return XmlElementName;
        }

        public override string ToString()
        {
            return string.Format("Service {0} ({1}: {2})", Id, ServiceInterface, Implementation);
        }
    }
}
