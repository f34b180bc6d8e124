using Ixvivex.Core.Runtime.Internal;
using Ixvivex.Persistence;

/// <summary>
/// The platform with the runtime, the domain model, the persistence bundles and this test bundle,
/// as the program joins them.
/// </summary>
internal static partial class TestPlatform
{
    public static Platform Start()
    {
        return Start(CreateProvider("Persistence Tests", true, "Ixvivex.Core.Runtime", "Ixvivex.Core.Runtime.Internal", "Ixvivex.DomainModel",
                                    "Ixvivex.DomainModel.Internal", "Ixvivex.Persistence", "Ixvivex.Persistence.Internal", "Ixvivex.Persistence.UI", InternalName));
    }

    /// <summary>
    /// Starts the platform and closes the stores that earlier tests left open.
    /// </summary>
    public static Platform StartWithoutStores()
    {
        Platform platform = Start();
        CloseStores(platform.Resolve<IPersistenceService>());
        return platform;
    }
}
