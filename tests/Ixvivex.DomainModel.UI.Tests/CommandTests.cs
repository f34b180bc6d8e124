/*
 * These tests run the domain model UI commands through the command service, as a menu does, inside
 * TestWorkbench.RunClosingStores. Locals captured in the callback are asserted after it returns.
 * Execute does not return while a command's window is open, so the tests drive those windows from
 * a WinForms Timer whose Tick runs on the UI thread. Each Tick finds newly shown forms by
 * comparing Application.OpenForms with a snapshot taken before Execute. PartNames reads back the
 * saved parts in a fresh conversation.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Commands;
using Ixvivex.Core.Runtime.Parameterization;
using Ixvivex.DomainModel.UI.Commands;
using Ixvivex.UI;
using Ixvivex.UI.Workbench;
using Xunit;

namespace Ixvivex.DomainModel.UI.Tests
{
    /// <summary>
    /// Tests the create, build and check commands of the domain model UI, run as a menu runs them.
    /// </summary>
    public class CommandTests
    {
        /// <summary>
        /// Execute appends the short command id to this prefix.
        /// </summary>
        private const string Commands = "ixvivex.domainModel.ui.internal.commands.";

        private static IStatus Execute(string commandId, params IParameter[] parameters)
        {
            // The parameters are wrapped as multiple parameter arguments, with CommandTests as the
            // calling type.
            return TestWorkbench.Get<ICommandService>().GetCommand(Commands + commandId)
                                .Execute(CommandExecutionArguments.CreateWithMultipleParameterArguments(typeof(CommandTests), parameters));
        }

        private static string[] PartNames(IDomainModelStore store)
        {
            // The read opens its own conversation, so it sees only what the command actually
            // saved.
            return store.ExecuteInNewConversation(() => store.ActiveConversation.Query<IPart>("from Part").Select(p => p.Name).ToArray(), "read");
        }

        /// <summary>
        /// Create is refused by the part's rule, which the validation result dialog lists, until the
        /// new part has a name; then it is saved and the dialog closes.
        /// </summary>
        [Fact]
        public void CreateInstanceSavesTheNewPartOnceItsRulesHoldAndListsWhatIsInvalid()
        {
            IStatus result = null;
            string[] names = null;
            string title = null;
            string[] invalid = null;
            TestWorkbench.RunClosingStores(window =>
                              {
                                  IDomainModelStore store = TestWorkbench.CreateStore();
                                  IPageService pages = TestWorkbench.Get<IPageService>();
                                  pages.SelectedPart = pages.Show("ixvivex.ui.workbench.internal.views.startPage");
                                  IPart created = null;
                                  // This keeps the last IPart created on the bus. The `?? created`
                                  // keeps the earlier part when a non-part item is created.
                                  store.MessageBus.ItemCreated += (sender, e) => created = e.Item as IPart ?? created;
                                  IDomainTypeConfiguration partType = store.Activator.DomainTypes.Single(t => t.Id == TestBundle.PartTypeId);

                                  // Forms open before Execute are ignored by the Tick handler.
                                  Form[] before = Application.OpenForms.Cast<Form>().ToArray();
                                  Form dialog = null;
                                  int step = 0;
                                  var timer = new Timer { Interval = 100 };
                                  timer.Tick += (sender, e) =>
                                                {
                                                    // The handler takes the newest visible new form
                                                    // other than the create dialog. In step 1 that is
                                                    // the validation result window shown over the
                                                    // dialog.
                                                    Form shown = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && !before.Contains(f) && f != dialog);
                                                    // The steps run in order. Step 0 takes the create
                                                    // dialog and clicks Create. Step 1 records the
                                                    // validation window and closes it. Step 2 waits
                                                    // until that window is gone, names the part and
                                                    // clicks Create again. BeginInvoke queues each click
                                                    // to run after the Tick returns.
                                                    if (step == 0 && shown != null)
                                                    {
                                                        dialog = shown;
                                                        step = 1;
                                                        dialog.BeginInvoke(new MethodInvoker(() => Create(dialog).PerformClick()));
                                                    }
                                                    else if (step == 1 && shown != null)
                                                    {
                                                        title = shown.Text;
                                                        // Each row becomes its text, ": " and its second
                                                        // column. For the nameless part that gives "Name: A
                                                        // part needs a name.".
                                                        invalid = shown.Controls.OfType<ListView>().Single().Items.Cast<ListViewItem>()
                                                                       .Select(item => item.Text + ": " + item.SubItems[1].Text).ToArray();
                                                        step = 2;
                                                        shown.Close();
                                                    }
                                                    else if (step == 2 && shown == null)
                                                    {
                                                        // Setting the name on the part seen on the bus makes
                                                        // the rule hold for the second click. This throws if
                                                        // no part was created.
                                                        created.Name = "gear";
                                                        step = 3;
                                                        // The timer stops before the final click because
                                                        // nothing is left to drive.
                                                        timer.Stop();
                                                        dialog.BeginInvoke(new MethodInvoker(() => Create(dialog).PerformClick()));
                                                    }
                                                };
                                  timer.Start();
                                  result = Execute("createDomainInstance", ObjectSelection.CreateSelectionParameter(partType));
                                  // This second Stop covers a run where the steps never reached 3.
                                  timer.Stop();
                                  names = PartNames(store);
                              });

            Assert.True(result.Succeeded, result.Message);
            Assert.Equal("Validation Result", title);
            Assert.Equal(new[] { "Name: " + PartNameRule.Message }, invalid);
            Assert.Equal(new[] { "gear" }, names);
        }

        private static Button Create(Control dialog)
        {
            // The search covers the whole control tree. Single throws unless exactly one visible
            // button reads "Create".
            return dialog.Controls.Cast<Control>().SelectMany(Buttons).Single(button => button.Visible && button.Text == "Create");
        }

        private static IEnumerable<Button> Buttons(Control control)
        {
            // The recursion yields the control itself when it is a Button and then every button
            // below it, depth first.
            return (control is Button ? new[] { (Button)control } : new Button[0]).Concat(control.Controls.Cast<Control>().SelectMany(Buttons));
        }

        [Fact]
        public void BuildInstanceBuildsAndSavesAPartWithTheNamedBuilder()
        {
            IStatus result = null;
            string[] names = null;
            TestWorkbench.RunClosingStores(window =>
                              {
                                  IDomainModelStore store = TestWorkbench.CreateStore();
                                  // The builder id selects PartBuilder, whose default setup names
                                  // the part "built".
                                  result = Execute("buildDomainInstance", new Parameter(BuildDomainInstanceCommandBase<IDomainInstanceBuilder>.BuilderIdParameter, TestBundle.PartBuilderId));
                                  names = PartNames(store);
                              });

            Assert.True(result.Succeeded, result.Message);
            Assert.Equal(new[] { "built" }, names);
        }

        [Fact]
        public void CheckStoreReportsAReachableStoreInAMessageBox()
        {
            IStatus result = null;
            string[] texts = null;
            TestWorkbench.RunClosingStores(window =>
                              {
                                  IDomainModelStore store = TestWorkbench.CreateStore();
                                  Form[] before = Application.OpenForms.Cast<Form>().ToArray();
                                  var timer = new Timer { Interval = 100 };
                                  timer.Tick += (sender, e) =>
                                                {
                                                    // The first new visible form is taken to be the
                                                    // message box. The timer stops at once so the box is
                                                    // read and closed only once.
                                                    Form shown = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && !before.Contains(f));
                                                    if (shown != null)
                                                    {
                                                        timer.Stop();
                                                        // The texts include the form's caption and every
                                                        // child control's text, so both the title and the
                                                        // success line can be found.
                                                        texts = TestWorkbench.Texts(shown).ToArray();
                                                        shown.Close();
                                                    }
                                                };
                                  timer.Start();
                                  result = Execute("checkDomainModelStore", new Parameter(Constants.DomainModelStoreParameter, store));
                                  timer.Stop();
                              });

            Assert.True(result.Succeeded, result.Message);
            Assert.Contains("Check Database", texts);
            Assert.Contains(texts, text => text.Contains("Database check successful."));
        }
    }
}
