using Ixvivex.Core.Runtime.Internal;

/// <summary>
/// The platform with the runtime, the data-binding bundles and this test bundle (its bundle.xml
/// holds a property filter configuration).
/// </summary>
internal static partial class TestPlatform
{
    public static Platform Start()
    {
        return Start(CreateProvider("Data Binding Tests", true, "Ixvivex.Core.Runtime", "Ixvivex.Core.Runtime.Internal", "Ixvivex.UI.WinForms.DataBinding",
                                    "Ixvivex.UI.WinForms.DataBinding.Internal", InternalName));
    }
}
