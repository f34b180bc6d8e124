/*
 * Gives the editor tests' workbench its set of assemblies and a search that finds controls nested
 * inside an editor.
 */
using System.Linq;
using System.Windows.Forms;
using Ixvivex.Core.Runtime;

/// <summary>
/// The workbench with the navigator, the property editor and the table editor.
/// </summary>
internal static partial class TestWorkbench
{
    private static ProductProvider CreateProvider()
    {
        return CreateProvider("Editor Tests", true, "Ixvivex.UI.WinForms.Internal", "Ixvivex.UI.Navigator", "Ixvivex.UI.Navigator.Internal",
                              "Ixvivex.UI.PropertyEditor", "Ixvivex.UI.PropertyEditor.Internal", "Ixvivex.UI.TableEditor", "Ixvivex.UI.TableEditor.Internal");
    }

    public static T Find<T>(Control control) where T : Control
    {
        // Returns the control itself when it is a T, otherwise the first match found depth-first
        // through its children in Controls order, or null if none matches.
        return control as T ?? control.Controls.Cast<Control>().Select(Find<T>).FirstOrDefault(c => c != null);
    }
}
