using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Ixvivex.Core.Runtime;
using Ixvivex.Persistence;

/// <summary>
/// The workbench with the rules, the navigator, the property editor, the domain model and
/// persistence.
/// </summary>
internal static partial class TestWorkbench
{
    private static ProductProvider CreateProvider()
    {
        return CreateProvider("Domain Model UI Tests", true, "Ixvivex.UI.WinForms.Internal", "Ixvivex.Rules", "Ixvivex.Rules.Internal", "Ixvivex.UI.Navigator",
                              "Ixvivex.UI.Navigator.Internal", "Ixvivex.UI.PropertyEditor", "Ixvivex.UI.PropertyEditor.Internal", "Ixvivex.DomainModel",
                              "Ixvivex.DomainModel.Internal", "Ixvivex.Persistence", "Ixvivex.Persistence.Internal", "Ixvivex.DomainModel.UI",
                              "Ixvivex.DomainModel.UI.Internal");
    }

    /// <summary>
    /// Closes the stores the start reopened, then adds a store for a new project database file in
    /// a temporary folder, as the new database command does.
    /// </summary>
    public static INHibernateStore CreateStore()
    {
        TestPlatform.CloseStores(Get<IPersistenceService>());
        return TestPlatform.CreateStore(Get<IPersistenceService>(), Path.Combine(TestPlatform.CreateTempFolder(), "parts.db"));
    }

    /// <summary>The texts of a control and all controls within it.</summary>
    public static IEnumerable<string> Texts(Control control)
    {
        return new[] { control.Text }.Concat(control.Controls.Cast<Control>().SelectMany(Texts));
    }
}
