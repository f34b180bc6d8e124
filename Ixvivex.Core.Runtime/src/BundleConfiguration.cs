namespace Ixvivex.Core.Runtime
{
    /// <summary>
    /// The XML form of a bundle: its extension points and extensions.
    /// </summary>
    public static class BundleConfiguration
    {
        /// <summary>
        /// The namespace of the bundle XML and of the configurations its extensions carry.
        /// </summary>
        public const string XmlSchemaNamespace = XmlRuntimeSchema.Base.TargetNamespace;
    }
}
