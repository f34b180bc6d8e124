namespace Ixvivex.Core.Runtime
{
    /// <summary>
    /// The XML schemas of the runtime.
    /// </summary>
    public static class XmlRuntimeSchema
    {
        /// <summary>
        /// The base schema of bundles and their extensions.
        /// </summary>
        public static class Base
        {
            public const string TargetNamespace = "http://www.ixvivex.org/release/0.3/schemas/Bundle.xsd";
        }
    }
}
