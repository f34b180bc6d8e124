/*
 * Opens the editor of a TestNet inside the test workbench through the Open editor command. The
 * test expects the editor view page to be visible, the editor registry to find the editor by its
 * managed list, and the editor's controller to hold the same graph net. A second run of the
 * command with a plain string as the selection is expected to fail. Values are captured inside the
 * workbench callback and asserted after Run returns.
 */
using System.Collections.Generic;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Commands;
using Ixvivex.UI;
using Ixvivex.UI.Workbench;
using Xunit;

namespace Ixvivex.GraphMediator.UI.Tests
{
    /// <summary>
    /// The Open editor command builds the editor registered on the graphical editor point for the
    /// selected net (controller, object factory, editor view) and shows it as a page; the editor
    /// registry finds it by its net.
    /// </summary>
    public class EditorTests
    {
        [Fact]
        public void OpenEditorShowsTheNetsEditorAsAPageWhichTheRegistryFinds()
        {
            var managedNet = new List<string> { "a" };
            IStatus result = null, refused = null;
            bool visible = false, found = false;
            IGraphNet net = null, controllerNet = null;
            TestWorkbench.Run(window =>
                              {
                                  // TestBundle.NetId is the LogicalNet id of TestNet, so this
                                  // builds a TestNet and configures it with the list.
                                  net = TestWorkbench.Get<IExtensionRegistry>().GetExtension(TestBundle.NetId).BuildTransient<IGraphNet>();
                                  net.Configure(managedNet);
                                  ICommand command = TestWorkbench.Get<ICommandService>().GetCommand(GraphMediatorUIConstants.OpenEditorCommandId);
                                  result = command.Execute(CommandExecutionArguments.CreateWithSingleParameterArguments(this, ObjectSelection.CreateSelectionParameter(net)));
                                  // The same command given a selection that is not a graph net is
                                  // expected to return a failed status.
                                  refused = command.Execute(CommandExecutionArguments.CreateWithSingleParameterArguments(this, ObjectSelection.CreateSelectionParameter("not a net")));

                                  visible = TestWorkbench.Get<IPageService>().IsVisible(TestBundle.EditorViewId);
                                  IGraphNetEditor editor;
                                  // The registry is queried with the managed list, not with the
                                  // graph net that wraps it.
                                  found = TestWorkbench.Get<IGraphNetEditorRegistry>().TryGetActiveEditor(managedNet, TestBundle.EditorViewId, false, out editor);
                                  controllerNet = editor.GraphicalController.GraphNet;
                              });

            Assert.True(result.Succeeded, result.Message);
            Assert.False(refused.Succeeded);
            Assert.True(visible);
            Assert.True(found);
            // Same checks reference identity: the controller must hold the very graph net that was
            // selected.
            Assert.Same(net, controllerNet);
        }
    }
}
