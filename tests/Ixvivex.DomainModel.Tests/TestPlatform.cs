using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Internal;

/// <summary>
/// The platform with the runtime, the domain model, the persistence bundles and this test bundle.
/// The database stores (the persistence service, its store provider and undo link) stay out: these
/// tests use a store without a database.
/// </summary>
internal static partial class TestPlatform
{
    public static Platform Start()
    {
        ProductProvider provider = CreateProvider("Domain Model Tests", false, "Ixvivex.Core.Runtime", "Ixvivex.Core.Runtime.Internal", "Ixvivex.DomainModel",
                                                  "Ixvivex.DomainModel.Internal", "Ixvivex.Persistence", "Ixvivex.Persistence.Internal", InternalName);
        provider.PlatformConfiguration.ExtensionFilter.Exclude("ixvivex.persistence.persistenceService");
        provider.PlatformConfiguration.ExtensionFilter.Exclude("ixvivex.persistence.internal.persistencedomainstoreprovider");
        provider.PlatformConfiguration.ExtensionFilter.Exclude("ixvivex.persistence.internal.persistenceToUndoRedoTransactionLinkService");
        return Start(provider);
    }
}
