using System.Linq;
using Ixvivex.Core.Runtime.Internal;
using Ixvivex.Persistence;

/// <summary>
/// The platform with the runtime, the domain model, the persistence bundles and this test bundle,
/// as the program joins them.
/// </summary>
internal static partial class TestPlatform
{
    /// <summary>
    /// The named assemblies join the platform too, e.g. the UI's services.
    /// </summary>
    public static Platform Start(params string[] moreAssemblies)
    {
        string[] assemblies =
        {
            "Ixvivex.Core.Runtime", "Ixvivex.Core.Runtime.Internal", "Ixvivex.DomainModel", "Ixvivex.DomainModel.Internal", "Ixvivex.Persistence",
            "Ixvivex.Persistence.Internal", "Ixvivex.Persistence.UI", InternalName
        };
        return Start(CreateProvider("Persistence Tests", true, assemblies.Concat(moreAssemblies).ToArray()));
    }

    /// <summary>
    /// Starts the platform and closes the stores that earlier tests left open.
    /// </summary>
    public static Platform StartWithoutStores(params string[] moreAssemblies)
    {
        Platform platform = Start(moreAssemblies);
        CloseStores(platform.Resolve<IPersistenceService>());
        return platform;
    }
}
