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
            return Ixvivex.UI.Workbench.Internal.PlatformLauncher.Launch(new Ixvivex.UI.Workbench.DefaultWorkbenchProductProvider(), new CommandLineArguments(args));
        }
    }
}
