using System;
using System.Threading;
using System.Windows.Forms;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Internal;

/// <summary>
/// Starts the platform over all bundles in the output folder and waits for the forms it opens.
/// </summary>
internal static partial class WinFormsTest
{
    /// <summary>
    /// Launches the service launcher over the bundles in the output folder, as the start program does with its own.
    /// </summary>
    public static Platform StartPlatform()
    {
        ProductProvider provider = TestPlatform.CreateProvider("WinForms Tests", false);
        // The F1 trigger needs the input-binding context of the UI bundle (Ixvivex.UI.Internal), which this test project does not build.
        provider.PlatformConfiguration.ExtensionFilter.Exclude("ApplicationContextualHelpTrigger");
        return TestPlatform.Start(provider);
    }

    /// <summary>
    /// Waits up to 20 s for the condition, pumping messages of the calling thread.
    /// </summary>
    public static bool Pump(Func<bool> until)
    {
        var end = DateTime.Now.AddSeconds(20);
        while (!until() && DateTime.Now < end)
        {
            Application.DoEvents();
            Thread.Sleep(20);
        }
        return until();
    }
}
