/*
 * Checks the action service, each test on a fresh Platform: actions are created from the bundle's
 * action sets for a target object or a target id and run with arguments built by ArgumentsFor.
 * ArgumentsFor activates a context holding the selected object, and the count action succeeds only
 * when that object is a Version. Action looks up an action instance that already exists and fails
 * the test otherwise. The other tests cover overwrite entries, radio and void functional action
 * groups, and undo and redo labels kept current by the updater service.
 */
using System;
using System.Linq;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Contexts;
using Ixvivex.Core.Runtime.Internal;
using Ixvivex.Core.Runtime.Parameterization;
using Ixvivex.Core.Runtime.UndoRedo;
using Ixvivex.UI.Actions;
using Xunit;

namespace Ixvivex.UI.Internal.Tests
{
    /// <summary>
    /// The action service and the functional action groups, the undo-redo action labels.
    /// </summary>
    public class ActionServiceTests
    {
        /// <summary>
        /// The one context passed has the given object activated, so the action's conditions see
        /// it; no extra contexts or parameters are passed.
        /// </summary>
        private static IActionExecutionArguments ArgumentsFor(Platform platform, IActionService actions, object selected)
        {
            IContext context = new Context("ixvivex.ui.internal.tests.selected", platform.Resolve<IContextService>());
            context.Activate(selected);
            return new ActionExecutionArguments(actions, context, new IContext[0], new IParameter[0]);
        }

        /// <summary>
        /// Fails the test when the service has no instance for the id, so CreateActions must
        /// already have made the action.
        /// </summary>
        private static IAction Action(IActionService actions, string id)
        {
            IAction action;
            Assert.True(actions.TryGetActionInstance(id, out action));
            return action;
        }

        [Fact]
        public void ActionsOfTheActionSetsShowAndRunTheirCommandWhereTheirExpressionsHold()
        {
            using (Platform platform = TestPlatform.Start())
            {
                IActionService actions = platform.GetService<IActionService>();

                // A Version target yields exactly one action, otherwise Single() throws.
                IAction count = actions.CreateActions(new Version(1, 0)).Single();
                Assert.Equal("ixvivex.ui.internal.tests.actions.count", count.Id);
                Assert.Equal("Count", count.Label);
                // An int target yields no action at all.
                Assert.Empty(actions.CreateActions(42));

                // Runs is a static counter shared by every test, so the check compares against the
                // value read here rather than a fixed count.
                int runs = CountingExecutable.Runs;
                Assert.True(count.Execute(ArgumentsFor(platform, actions, new Version(1, 0))).Succeeded);
                // With 42 selected the execution fails and the command does not run, so the
                // counter grows by exactly one, from the Version call.
                Assert.False(count.Execute(ArgumentsFor(platform, actions, 42)).Succeeded);
                Assert.Equal(runs + 1, CountingExecutable.Runs);
            }
        }

        [Fact]
        public void OverwritesTakeWhatTheyLeaveOutFromTheActionTheyReferToAndActionsOfUndeclaredCommandsDoNotRun()
        {
            using (Platform platform = TestPlatform.Start())
            {
                IActionService actions = platform.GetService<IActionService>();
                IAction[] created = actions.CreateActions("ixvivex.ui.internal.tests.overwrites").ToArray();
                // Of the actions made for the overwrites target, one refers to an undeclared
                // command and the other is the overwrite.
                IAction undeclared = created.Single(action => action.CommandId == "ixvivex.ui.internal.tests.commands.undeclared");
                IAction overwrite = created.Single(action => action != undeclared);

                // Even with a Version selected, which lets the count command run, the action of
                // the undeclared command does not succeed.
                Assert.False(undeclared.Execute(ArgumentsFor(platform, actions, new Version(1, 0))).Succeeded);

                // The overwrite's id extends the count action's id, its label and order index are
                // its own, and the command id it leaves out is taken from the count action.
                Assert.StartsWith("ixvivex.ui.internal.tests.actions.count.", overwrite.Id);
                Assert.Equal("Count twice", overwrite.Label);
                Assert.Equal("ixvivex.ui.internal.tests.commands.count", overwrite.CommandId);
                Assert.Equal(1, overwrite.OrderIndex);
            }
        }

        [Fact]
        public void RadioGroupsKeepOneActionCheckedAndVoidGroupsKeepTheirInitialStates()
        {
            using (Platform platform = TestPlatform.Start())
            {
                IActionService actions = platform.GetService<IActionService>();
                // Actions are created for both targets before their functional groups are
                // initialized; the initial states checked below are set by that initialization.
                actions.CreateActions("ixvivex.ui.internal.tests.view");
                actions.CreateActions("ixvivex.ui.internal.tests.toolbar");
                actions.InitializeFunctionalActionGroupsForTarget("ixvivex.ui.internal.tests.view");
                actions.InitializeFunctionalActionGroupsForTarget("ixvivex.ui.internal.tests.toolbar");
                IAction left = Action(actions, "ixvivex.ui.internal.tests.actions.left");
                IAction right = Action(actions, "ixvivex.ui.internal.tests.actions.right");

                // Both start checked in the action set; the radio group keeps only the first.
                Assert.Equal(new[] { State.Checked, State.Unchecked }, new[] { left.State, right.State });
                Assert.Equal(State.Checked, Action(actions, "ixvivex.ui.internal.tests.actions.bold").State);
                Assert.Equal(State.Checked, Action(actions, "ixvivex.ui.internal.tests.actions.italic").State);

                IFunctionalActionGroup group;
                // The group holding right is looked up within the view target.
                Assert.True(actions.TryGetFunctionalActionGroup(right, "ixvivex.ui.internal.tests.view", out group));
                var clickRight = new FunctionalActionGroupBehaviorArguments { ExecutingAction = right };
                // Applying the behavior as if right were executing checks right, unchecks left and
                // lets the execution go on.
                group.Behavior.Apply(clickRight);
                Assert.Equal(new[] { State.Unchecked, State.Checked }, new[] { left.State, right.State });
                Assert.False(clickRight.CancelExecution);

                // Clicking the checked action again cannot uncheck it.
                clickRight = new FunctionalActionGroupBehaviorArguments { ExecutingAction = right };
                // Applying it again on the already checked right cancels the execution, so right
                // stays checked.
                group.Behavior.Apply(clickRight);
                Assert.True(clickRight.CancelExecution);
                Assert.Equal(State.Checked, right.State);
            }
        }

        [Fact]
        public void UndoAndRedoActionsAreLabelledWithTheNextTransaction()
        {
            using (Platform platform = TestPlatform.Start())
            {
                // The updater service is resolved only for its effect: it must exist before the
                // transaction so it relabels undo and redo when the transaction commits.
                platform.GetService<IUndoRedoActionUpdaterService>();
                IActionService actions = platform.GetService<IActionService>();
                IUndoRedoManager undoRedoManager = platform.Resolve<IUndoRedoManager>();
                string value = "old";
                using (ITransaction transaction = undoRedoManager.CreateTransaction("Rename"))
                {
                    // The undo action keeps "old" and a setter; committing puts the transaction
                    // named Rename on the undo side.
                    undoRedoManager.AddUndoRedoAction(new UndoRedoPropertyAction<string>(value, "new", v => value = v));
                    transaction.Commit();
                }

                IAction undo = Action(actions, "ixvivex.ui.workbench.actions.undo");
                IAction redo = Action(actions, "ixvivex.ui.workbench.actions.redo");
                // The undo label carries the name of the transaction it would revert; with nothing
                // to redo, redo keeps its plain label.
                Assert.Equal(new[] { "Undo Rename", "Redo" }, new[] { undo.Label, redo.Label });

                undoRedoManager.Undo();
                // After Undo the transaction moves to the redo side, and the redo tooltip follows
                // its label.
                Assert.Equal(new[] { "Undo", "Redo Rename" }, new[] { undo.Label, redo.Label });
                Assert.Equal("Redo Rename", redo.Tooltip);
            }
        }
    }
}
