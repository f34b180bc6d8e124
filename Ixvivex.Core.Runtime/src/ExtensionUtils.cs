namespace Ixvivex.Core.Runtime
{
    /// <summary>
    /// Names shared by the XML configurations of extensions.
    /// </summary>
    public static class ExtensionUtils
    {
        /// <summary>
        /// The XML namespace of bundles and their extension configurations.
        /// </summary>
        public const string SCHEMAS_NS = XmlRuntimeSchema.Base.TargetNamespace;
    }
}
