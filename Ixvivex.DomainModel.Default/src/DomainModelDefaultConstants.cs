/*
 * String identifiers for this bundle, its internal bundle and the command that creates domain
 * instances.
 */
namespace Ixvivex.DomainModel.Default
{
    public static class DomainModelDefaultConstants
    {
        public const string BundleId = "ixvivex.domainModel.default";

        public const string InternalBundleId = "ixvivex.domainModel.internal.default";

        public const string CreateDomainInstanceCommandId = "ixvivex.domainModel.default.commands.createDomainInstance";
    }
}
