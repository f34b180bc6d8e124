namespace Ixvivex.Core.Runtime
{
    /// <summary>
    /// Names of the bundle XML.
    /// </summary>
    public static class Bundle
    {
        /// <summary>
        /// The namespace of the bundle XML and of the extension configurations in it.
        /// </summary>
        public const string Namespace = XmlRuntimeSchema.Base.TargetNamespace;
    }
}
