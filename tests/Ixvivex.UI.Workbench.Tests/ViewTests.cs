using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Commands;
using Ixvivex.UI.Workbench.WeifenLuoIntegration;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;

namespace Ixvivex.UI.Workbench.Tests
{
    public class ViewTests
    {
        private const string Log = "ixvivex.ui.workbench.internal.views.log";
        private const string Help = "ixvivex.ui.workbench.internal.views.help";
        private const string StartPage = "ixvivex.ui.workbench.internal.views.startPage";

        private static DockState DockStateOf(IWorkbenchPart part)
        {
            Control control = part.Widget;
            while (!(control is IDockContent))
            {
                control = control.Parent;
            }
            return ((IDockContent)control).DockHandler.DockState;
        }

        [Fact]
        public void ViewsShowDockAutoHideAndComeBackWithASavedPerspective()
        {
            bool helpShown = false, logged = false, restored = false, emptied = false;
            DockState logState = DockState.Unknown, pinned = DockState.Unknown;
            TestWorkbench.Run(window =>
                              {
                                  IPageService pages = TestWorkbench.Get<IPageService>();
                                  IWorkbenchPart log = pages.Show(Log);
                                  pages.Show(Help);
                                  TestWorkbench.Pump();
                                  helpShown = pages.IsVisible(Help);
                                  logState = DockStateOf(log);

                                  TestWorkbench.Get<ILogProvider>().GetLogger("Ixvivex.UI.Workbench.Tests").Error("A message for the log view.");
                                  TestWorkbench.Pump();
                                  logged = StartTests.Find<TextBox>(log.Widget).Any(t => t.Text.Contains("A message for the log view."));

                                  pages.SelectedPart = log;
                                  TestWorkbench.Get<ICommandService>().GetCommand("ixvivex.ui.workbench.weifenLuoIntegration.commands.switchPinViewMode")
                                               .Execute(CommandExecutionArguments.CreateEmptyArguments(this));
                                  pinned = DockStateOf(log);

                                  IPerspective saved = pages.CreatePerspectiveFromCurrentLayout("ixvivex.ui.workbench.tests.saved", "Saved", string.Empty, null);
                                  pages.AddUserPerspective(new PerspectiveConfiguration(saved));
                                  pages.LoadPerspective("ixvivex.ui.workbench.emptyPerspective");
                                  emptied = !pages.IsVisible(StartPage) && !pages.IsVisible(Log);
                                  pages.LoadPerspective("ixvivex.ui.workbench.tests.saved");
                                  restored = pages.IsVisible(StartPage) && pages.IsVisible(Log) && pages.IsVisible(Help);
                              });

            Assert.True(helpShown);
            Assert.Equal(DockState.DockBottom, logState);
            Assert.True(logged);
            Assert.Equal(DockState.DockBottomAutoHide, pinned);
            Assert.True(emptied);
            Assert.True(restored);
        }

        private sealed class TestFloatToolStrip : FloatToolStrip
        {
            public void PressGrip()
            {
                OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, GripRectangle.X + 1, GripRectangle.Y + 1, 0));
            }
        }

        [Fact]
        public void AToolbarTornOffAtItsGripFloatsInItsOwnWindow()
        {
            using (var form = new Form())
            {
                var strip = new TestFloatToolStrip { GripStyle = ToolStripGripStyle.Visible };
                strip.Items.Add("Item");
                form.Controls.Add(strip);
                form.Show();
                bool undocked = false;
                strip.Undocked += (sender, e) => undocked = true;

                strip.PressGrip();

                Assert.True(undocked);
                Assert.Same(strip.FloatForm, strip.FindForm());
                Assert.True(strip.FloatForm.Visible);
                strip.FloatForm.Close();
            }
        }
    }
}
