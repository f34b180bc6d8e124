using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Internal;

/// <summary>
/// The platform with the runtime's bundles, the UI API, the UI services and this test bundle.
/// </summary>
internal static partial class TestPlatform
{
    public static ProductProvider CreateProvider()
    {
        return CreateProvider("UI Tests", true, "Ixvivex.Core.Runtime", "Ixvivex.Core.Runtime.Internal", "Ixvivex.UI", "Ixvivex.UI.Internal", InternalName);
    }

    public static Platform Start()
    {
        return Start(CreateProvider());
    }

    public static T GetService<T>(this Platform platform)
    {
        return platform.Resolve<IServiceRegistry>().GetService<T>();
    }
}
