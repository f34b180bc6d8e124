using System;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Internal;

namespace Vellalia.Workbench
{
    /// <summary>
    /// Starts the platform with the command-line arguments and returns its exit code.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            // Once the workbench parts (010, 007) are in the build, this becomes:
            // return Ixvivex.UI.Workbench.Internal.PlatformLauncher.Launch(new Ixvivex.UI.Workbench.DefaultWorkbenchProductProvider(), new CommandLineArguments(args));
            return Platform.Launch(new ProductProvider("ixvivex.core.runtime.serviceLauncher"), new CommandLineArguments(args));
        }
    }
}
