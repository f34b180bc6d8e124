using System.IO;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Internal;

/// <summary>
/// The platform with only the runtime's own bundles and this one.
/// </summary>
internal static partial class TestPlatform
{
    /// <summary>The program's own folder (the repo's bin/), where the start program runs.</summary>
    public static string ProgramBinPath
    {
        get { return Path.GetFullPath(Path.Combine(BinPath, "..", "..", "..", "bin")); }
    }

    public static ProductProvider CreateProvider()
    {
        return CreateProvider("Runtime Tests", false, "Ixvivex.Core.Runtime", "Ixvivex.Core.Runtime.Internal", InternalName);
    }

    public static Platform Start()
    {
        return Start(CreateProvider());
    }
}
