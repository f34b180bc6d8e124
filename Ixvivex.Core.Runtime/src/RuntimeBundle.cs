namespace Ixvivex.Core.Runtime
{
    /// <summary>
    /// Public identifiers of the runtime bundle that other bundles use in their XML configurations.
    /// </summary>
    public static class RuntimeBundle
    {
        /// <summary>
        /// The XML namespace of the runtime's configuration elements.
        /// </summary>
        public const string XmlSchemaNamespace = XmlRuntimeSchema.Base.TargetNamespace;
    }
}
