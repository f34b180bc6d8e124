using System;
using System.Windows.Forms;
using Xunit;

namespace Ixvivex.UI.Workbench.Tests
{
    /// <summary>
    /// The tests that share the one workbench of the test process. When the last of them has run,
    /// the workbench is closed as a user closes it: the close asks for confirmation (the tests'
    /// App.config switches AskUserToConfirmOnWorkbenchClose on), the answer Yes closes the window
    /// and the program ends with exit code 0; anything else fails the run.
    /// </summary>
    [CollectionDefinition(Name)]
    public class WorkbenchCollection : ICollectionFixture<WorkbenchCollection.Closing>
    {
        public const string Name = "Workbench";

        public sealed class Closing : IDisposable
        {
            public void Dispose()
            {
                Tuple<string, int> closed = TestWorkbench.Close(DialogResult.Yes);
                Assert.Equal("MessageDialog", closed.Item1);
                Assert.Equal(0, closed.Item2);
            }
        }
    }
}
