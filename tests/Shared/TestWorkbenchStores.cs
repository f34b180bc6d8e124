using System;
using System.Windows.Forms;
using Ixvivex.Persistence;

/// <summary>
/// The workbench with project databases. Linked into the test projects that start the workbench
/// with persistence, hence in no namespace.
/// </summary>
internal static partial class TestWorkbench
{
    /// <summary>
    /// Runs the steps on the workbench's UI thread and then closes the databases they left open, so
    /// that a failed test doesn't leave the next one asking whether to close them.
    /// </summary>
    public static void RunClosingStores(Action<Form> steps)
    {
        Run(window =>
            {
                try
                {
                    steps(window);
                }
                finally
                {
                    TestPlatform.CloseStores(Get<IPersistenceService>());
                }
            });
    }
}
