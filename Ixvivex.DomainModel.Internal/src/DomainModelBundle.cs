namespace Ixvivex.DomainModel.Internal
{
    /// <summary>
    /// Bundle for the internal module and services in the domain model platform.
    /// </summary>
    public class DomainModelBundle
    {
        /// <summary>
        /// Identifier for this bundle.
        /// </summary>
        /// <value>A string containing the identifier of this bundle.</value>
        public const string BundleId = "ixvivex.domainModel.internal";
    }
}
