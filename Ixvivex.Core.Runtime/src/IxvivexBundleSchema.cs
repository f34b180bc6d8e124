namespace Ixvivex.Core.Runtime
{
    /// <summary>
    /// The bundle schema under the name the configuration classes of the UI bundles use.
    /// </summary>
    public static class IxvivexBundleSchema
    {
        /// <summary>
        /// The target namespace of the bundle schema (Bundle.xsd, release 0.3).
        /// </summary>
        public const string Ixvivex_release_0_3_schema_BundleXSD_Namespace = XmlRuntimeSchema.Base.TargetNamespace;
    }
}
