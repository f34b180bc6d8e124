using System;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Internal;

namespace Vellalia.Workbench
{
    /// <summary>
    /// Starts the platform with the command-line arguments, undo/redo on, and returns its exit code.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            var productProvider = new Ixvivex.UI.Workbench.DefaultWorkbenchProductProvider();
            productProvider.ProductProperties[Constants.ProductPropertyNames.UndoRedoEnabled] = true;
            return Ixvivex.UI.Workbench.Internal.PlatformLauncher.Launch(productProvider, new CommandLineArguments(args));
        }
    }
}
