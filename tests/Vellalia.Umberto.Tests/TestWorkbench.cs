using System.Linq;
using System.Windows.Forms;
using Ixvivex.Core.Runtime;

/// <summary>
/// The workbench with the navigator, Umberto's project model, the edition plug-ins and the
/// program's stand-in for the net editor and the category plug-in.
/// </summary>
internal static partial class TestWorkbench
{
    private static ProductProvider CreateProvider()
    {
        TestPlatform.ForgetEarlierStarts();
        return CreateProvider("Umberto Tests", true, TestPlatform.UmbertoAssemblies.Concat(new[]
            {
                "Ixvivex.UI.WinForms.Internal", "Ixvivex.UI.Navigator", "Ixvivex.UI.Navigator.Internal", "Vellalia.Umberto.NetEditor"
            }).ToArray());
    }

    public static T Find<T>(Control control) where T : Control
    {
        return control as T ?? control.Controls.Cast<Control>().Select(Find<T>).FirstOrDefault(c => c != null);
    }
}
