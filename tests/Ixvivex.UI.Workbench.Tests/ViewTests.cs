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
        private const string Help = "ixvivex.ui.workbench.internal.views.help";
        private const string StartPage = "ixvivex.ui.workbench.internal.views.startPage";
        private const string Saved = "ixvivex.ui.workbench.tests.saved";

        private static DockState DockStateOf(IWorkbenchPart part)
        {
            Control control = part.Widget;
            while (!(control is IDockContent))
            {
                control = control.Parent;
            }
            return ((IDockContent)control).DockHandler.DockState;
        }

        [Fact(Skip = "A second workbench launch in one Mono process hangs (Application.Run returns at once, Workbench.InnerClose then waits on a window never shown); runs alone.")]
        public void ViewsShowDockAutoHideAndComeBackWithASavedPerspective()
        {
            bool restored = false, emptied = false;
            DockState helpState = DockState.Unknown, pinned = DockState.Unknown;
            TestWorkbench.Run(window =>
                              {
                                  IPageService pages = TestWorkbench.Get<IPageService>();
                                  IWorkbenchPart help = pages.Show(Help);
                                  TestWorkbench.Pump();
                                  helpState = DockStateOf(help);

                                  pages.SelectedPart = help;
                                  TestWorkbench.Get<ICommandService>().GetCommand("ixvivex.ui.workbench.weifenLuoIntegration.commands.switchPinViewMode")
                                               .Execute(CommandExecutionArguments.CreateEmptyArguments(this));
                                  pinned = DockStateOf(help);

                                  if (pages.PerspectiveExists(Saved))
                                  {
                                      pages.RemoveUserPerspective(Saved);
                                  }
                                  IPerspective saved = pages.CreatePerspectiveFromCurrentLayout(Saved, "Saved", string.Empty, null);
                                  pages.AddUserPerspective(new PerspectiveConfiguration(saved));
                                  pages.LoadPerspective("ixvivex.ui.workbench.emptyPerspective");
                                  emptied = !pages.IsVisible(StartPage) && !pages.IsVisible(Help);
                                  pages.LoadPerspective(Saved);
                                  // The help view comes back auto-hidden, as it was saved.
                                  restored = pages.IsVisible(StartPage) && DockStateOf(pages.Show(Help)) == DockState.DockRightAutoHide;
                                  pages.RemoveUserPerspective(Saved);
                              });

            Assert.Equal(DockState.DockRight, helpState);
            Assert.Equal(DockState.DockRightAutoHide, pinned);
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
