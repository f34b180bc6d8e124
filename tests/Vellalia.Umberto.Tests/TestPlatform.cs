using System.IO;
using System.Linq;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Internal;
using Vellalia.Umberto.Common;

/// <summary>
/// The platform with the runtime, the domain model, the persistence, Umberto's project model, the
/// edition plug-ins, the cache and this test bundle, as the program joins them.
/// </summary>
internal static partial class TestPlatform
{
    /// <summary>
    /// A property: it names the test bundle, whose name another part's static field holds.
    /// </summary>
    public static string[] UmbertoAssemblies => new[]
    {
        "Ixvivex.Core.Runtime", "Ixvivex.Core.Runtime.Internal", "Ixvivex.DomainModel", "Ixvivex.DomainModel.Internal", "Ixvivex.Persistence",
        "Ixvivex.Persistence.Internal", "Ixvivex.Persistence.UI", "Vellalia.Umberto", "Vellalia.Umberto.Common.Caching",
        "Vellalia.Umberto.EfficiencyPlus.UI.Internal", "Vellalia.Umberto.LCAPlus.UI.Internal", "Vellalia.UmbertoBwMfca.UI.Internal", InternalName
    };

    /// <summary>
    /// The named assemblies join the platform too, e.g. the UI's services.
    /// </summary>
    public static Platform Start(params string[] moreAssemblies)
    {
        ForgetEarlierStarts();
        ProductProvider provider = CreateProvider("Umberto Tests", true, UmbertoAssemblies.Concat(moreAssemblies).ToArray());
        // bw!MFCA derives the material type from the material group.
        provider.ProductProperties[ProductExtensions.HiddenMaterialTypesPropertyName] = true;
        return Start(provider);
    }

    /// <summary>
    /// Each start begins without the databases and the schema script that an earlier start
    /// remembered.
    /// </summary>
    public static void ForgetEarlierStarts()
    {
        string preferences = Path.Combine(Product.GetVersionLocalApplicationDataPath(CompanyName, InternalName, "1.0.0.0"), "Preferences");
        if (Directory.Exists(preferences))
        {
            Directory.Delete(preferences, true);
        }
    }
}
