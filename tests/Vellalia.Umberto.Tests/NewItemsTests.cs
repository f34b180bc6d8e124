/*
 * Opens the workbench's File > New dialog through its command and drives the dialog from a
 * WinForms timer, whose ticks run while the dialog is open. On each tick the handler looks for a
 * visible form other than the main window that contains a ListView. Once found, it clicks each
 * category, records the item texts, selects the LCAPlus item and presses OK, or presses Cancel
 * when that item is missing. After the command returns, the test checks that one store exists at
 * the given file and that the LCAPlus project is active. The recorded item names are compared
 * after the workbench run.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Ixvivex.Core.Runtime.Commands;
using Ixvivex.Core.Runtime.Parameterization;
using Ixvivex.Persistence;
using Ixvivex.UI.Workbench;
using Vellalia.Umberto.Project;
using Xunit;

namespace Vellalia.Umberto.Tests
{
    /// <summary>
    /// The editions' new project database commands are the items of File > New...; the one
    /// chosen there runs with the arguments the dialog was opened with.
    /// </summary>
    public class NewItemsTests
    {
        [Fact]
        public void FileNewListsTheEditionsAndRunsTheChosenOne()
        {
            string file = Path.Combine(TestPlatform.CreateTempFolder(), "plant.fdb");
            string[] items = null;
            TestWorkbench.RunClosingStores(window =>
                {
                    // The timer ticks every 100 ms, and the handler returns early until the dialog
                    // exists, so several ticks may pass before it acts.
                    var timer = new Timer { Interval = 100 };
                    timer.Tick += (sender, e) =>
                        {
                            Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != window && f.Visible && TestWorkbench.Find<ListView>(f) != null);
                            if (dialog == null)
                            {
                                return;
                            }
                            // Stopping first keeps a later tick from acting on the dialog a second
                            // time.
                            timer.Stop();
                            // A click on the category, as the tree gets it from the mouse; without
                            // items the dialog is cancelled.
                            TreeView categories = TestWorkbench.Find<TreeView>(dialog);
                            foreach (TreeNode category in categories.Nodes)
                            {
                                // OnNodeMouseClick is protected, so reflection raises it with
                                // left-button event args, as a mouse click would.
                                typeof(TreeView).GetMethod("OnNodeMouseClick", BindingFlags.Instance | BindingFlags.NonPublic)
                                                .Invoke(categories, new object[] { new TreeNodeMouseClickEventArgs(category, MouseButtons.Left, 1, 0, 0) });
                            }
                            ListView list = TestWorkbench.Find<ListView>(dialog);
                            // The names are sorted, so the comparison at the end does not depend
                            // on the order of the list.
                            items = list.Items.Cast<ListViewItem>().Select(i => i.Text).OrderBy(t => t).ToArray();
                            ListViewItem chosen = list.Items.Cast<ListViewItem>().FirstOrDefault(i => i.Text == "New LCAPlus Project Database");
                            if (chosen != null)
                            {
                                chosen.Selected = true;
                            }
                            // Without the LCAPlus item the dialog is cancelled, so the assertions
                            // after Execute fail instead of the test hanging on an open dialog.
                            Buttons(dialog).First(b => b.Text == (chosen != null ? "OK" : "Cancel")).PerformClick();
                        };
                    timer.Start();
                    // The databaseFileName given to the dialog command is the one the chosen
                    // edition's command runs with, so the store's file name must equal this path.
                    TestWorkbench.Get<ICommandService>().GetCommand("ixvivex.ui.workbench.internal.commands.newDialog")
                                 .Execute(CommandExecutionArguments.CreateWithSingleParameterArguments(null, new Parameter("databaseFileName", file)));
                    timer.Dispose();

                    INHibernateStore store = Assert.Single(TestWorkbench.Get<IPersistenceService>().Stores);
                    Assert.Equal(file, store.FileName);
                    Assert.Equal("plant (LCAPlus)", TestWorkbench.Get<IProjectLifecycleSupport>().ActiveProject.Name);
                    // The model view that opened with the new project is closed before the run
                    // ends.
                    TestWorkbench.Get<IPageService>().ClosePart(TestWorkbench.Get<IPageService>().SelectedPart);
                });

            Assert.Equal(new[] { "New bw!MFCA Project Database", "New EfficiencyPlus Project Database", "New LCAPlus Project Database" }, items);
        }

        private static IEnumerable<Button> Buttons(Control control)
        {
            // This recurses through every child control, so buttons nested inside panels are found
            // as well.
            return control.Controls.OfType<Button>().Concat(control.Controls.Cast<Control>().SelectMany(Buttons));
        }
    }
}
