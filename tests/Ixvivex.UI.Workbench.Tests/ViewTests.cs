/*
 * Tests how workbench views dock, auto-hide, float, nest and come back through the page service
 * and the DockPanel Suite types behind it. Each test runs its steps through TestWorkbench.Run on
 * the one shared workbench and records results in locals. The assertions run after Run returns.
 * Most tests put the workbench back by closing their parts or loading the start perspective, since
 * later tests reuse the same window. DockStateOf and ContentOf walk from a part's widget up the
 * parent chain to the dock content that hosts it.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Commands;
using Ixvivex.UI.Workbench.WeifenLuoIntegration;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;

namespace Ixvivex.UI.Workbench.Tests
{
    /// <summary>
    /// Joins the collection whose fixture closes the shared workbench after the last test has run.
    /// </summary>
    [Collection(WorkbenchCollection.Name)]
    public class ViewTests
    {
        private const string Help = "ixvivex.ui.workbench.internal.views.help";
        private const string StartPage = "ixvivex.ui.workbench.internal.views.startPage";
        /// <summary>
        /// Id of a user perspective that the tests create and remove again, unlike the built-in
        /// part ids around it.
        /// </summary>
        private const string Saved = "ixvivex.ui.workbench.tests.saved";
        private const string Log = "ixvivex.ui.workbench.internal.views.log";

        /// <summary>
        /// Climbs Parent from the part's widget until a control is IDockContent. For example, a
        /// view inside a panel inside a dock content takes two steps. If no ancestor is dock
        /// content, the walk reaches null and the next Parent access throws NullReferenceException.
        /// </summary>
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
            bool restored = false, emptied = false;
            // Unknown as the start value, so a step that never ran fails the DockRight and
            // DockRightAutoHide assertions.
            DockState helpState = DockState.Unknown, pinned = DockState.Unknown;
            TestWorkbench.Run(window =>
                              {
                                  IPageService pages = TestWorkbench.Get<IPageService>();
                                  IWorkbenchPart help = pages.Show(Help);
                                  TestWorkbench.Pump();
                                  helpState = DockStateOf(help);

                                  // The pin command is run with empty arguments, so the help view
                                  // is selected first to be the part it works on.
                                  pages.SelectedPart = help;
                                  TestWorkbench.Get<ICommandService>().GetCommand("ixvivex.ui.workbench.weifenLuoIntegration.commands.switchPinViewMode")
                                               .Execute(CommandExecutionArguments.CreateEmptyArguments(this));
                                  // The help view was docked right before the command; the
                                  // assertions expect DockRightAutoHide after it.
                                  pinned = DockStateOf(help);

                                  // A saved perspective left over from an earlier run is removed
                                  // first, so the new one is added under a free id.
                                  if (pages.PerspectiveExists(Saved))
                                  {
                                      pages.RemoveUserPerspective(Saved);
                                  }
                                  // The snapshot is taken while the help view is auto-hidden, and
                                  // that is the state the restore is checked against.
                                  IPerspective saved = pages.CreatePerspectiveFromCurrentLayout(Saved, "Saved", string.Empty, null);
                                  pages.AddUserPerspective(new PerspectiveConfiguration(saved));
                                  // The empty perspective hides both views. When the saved one is
                                  // loaded afterwards, their return can only come from it.
                                  pages.LoadPerspective("ixvivex.ui.workbench.emptyPerspective");
                                  emptied = !pages.IsVisible(StartPage) && !pages.IsVisible(Help);
                                  pages.LoadPerspective(Saved);
                                  // The help view comes back auto-hidden, as it was saved.
                                  restored = pages.IsVisible(StartPage) && DockStateOf(pages.Show(Help)) == DockState.DockRightAutoHide;
                                  // Cleanup removes the user perspective and goes back to the
                                  // start layout for the tests that follow.
                                  pages.RemoveUserPerspective(Saved);
                                  pages.LoadPerspective("ixvivex.ui.workbench.startPerspective");
                              });

            Assert.Equal(DockState.DockRight, helpState);
            Assert.Equal(DockState.DockRightAutoHide, pinned);
            Assert.True(emptied);
            Assert.True(restored);
        }

        [Fact]
        public void TheLayoutNavigatorShowsTheDockingPartsOfThePage()
        {
            string[] nodes = null;
            TestWorkbench.Run(window =>
                              {
                                  IPageService pages = TestWorkbench.Get<IPageService>();
                                  IWorkbenchPart navigator = pages.Show("ixvivex.ui.workbench.weifenLuoIntegration.views.workbenchLayoutNavigator");
                                  TestWorkbench.Pump();
                                  TreeView tree = StartTests.Find<TreeView>(navigator.Widget).First();
                                  // Depth 5 reaches page, dock panel, dock window, pane and view,
                                  // the chain that the comment on the assertions names.
                                  nodes = Expand(tree.Nodes, 5).Select(n => n.Text).ToArray();
                                  pages.ClosePart(navigator);
                              });

            // Page > dock panel > dock window > pane > view.
            Assert.Equal("IPage: DockPanelPage", nodes[0]);
            Assert.Contains("DockWindow (Document)", nodes);
            Assert.Contains("View: StartPageView", nodes);
        }

        /// <summary>The nodes down to the given depth, expanded on the way (the navigator fills a node as it expands).</summary>
        private static System.Collections.Generic.List<TreeNode> Expand(TreeNodeCollection nodes, int depth)
        {
            var found = new System.Collections.Generic.List<TreeNode>();
            foreach (TreeNode node in nodes)
            {
                found.Add(node);
                // At depth 1 a node is collected but not expanded. At depth 5 the roots and four
                // levels below them are collected in pre-order, so nodes[0] is the first root
                // node.
                if (depth > 1)
                {
                    node.Expand();
                    found.AddRange(Expand(node.Nodes, depth - 1));
                }
            }
            return found;
        }

        /// <summary>
        /// Exposes the protected OnMouseDown so that a test can press the grip without real mouse
        /// input.
        /// </summary>
        private sealed class TestFloatToolStrip : FloatToolStrip
        {
            public void PressGrip()
            {
                // The press lands one pixel inside the grip's top-left corner, so it falls within
                // GripRectangle.
                OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, GripRectangle.X + 1, GripRectangle.Y + 1, 0));
            }
        }

        [Fact]
        public void AToolbarTornOffAtItsGripFloatsInItsOwnWindow()
        {
            bool undocked = false, floats = false, firstClosed = false, floatsAgain = false;
            TestWorkbench.Run(window =>
                              {
                                  using (var form = new Form())
                                  {
                                      // A visible grip gives the strip a grip rectangle to press.
                                      var strip = new TestFloatToolStrip { GripStyle = ToolStripGripStyle.Visible };
                                      strip.Items.Add("Item");
                                      form.Controls.Add(strip);
                                      form.Show();
                                      // Subscribed after the form is shown, so only the tear-off
                                      // can set the flag.
                                      strip.Undocked += (sender, e) => undocked = true;

                                      strip.PressGrip();

                                      // The strip must now sit in its float form, and that form
                                      // must be on screen.
                                      floats = ReferenceEquals(strip.FloatForm, strip.FindForm()) && strip.FloatForm.Visible;
                                      // Kept so that the test can check, after the second
                                      // tear-off, that this first window was disposed.
                                      Form first = strip.FloatForm;

                                      // Torn off again, the strip leaves no empty window behind.
                                      strip.PressGrip();

                                      firstClosed = first.IsDisposed;
                                      // The strip must survive the second tear-off and float again
                                      // in a visible window.
                                      floatsAgain = !strip.IsDisposed && ReferenceEquals(strip.FloatForm, strip.FindForm()) && strip.FloatForm.Visible;
                                      // The float form is closed here; the using block disposes
                                      // the test form.
                                      strip.FloatForm.Close();
                                  }
                              });

            Assert.True(undocked);
            Assert.True(floats);
            Assert.True(firstClosed);
            Assert.True(floatsAgain);
        }

        [Fact]
        public void AViewClosedInANestedPaneComesBackNestedThere()
        {
            bool nested = false;
            TestWorkbench.Run(window =>
                              {
                                  IPageService pages = TestWorkbench.Get<IPageService>();
                                  // Records the pane that holds the help view, so the log can be
                                  // nested into it and checked against it later.
                                  DockPane helpPane = ContentOf(pages.Show(Help)).DockHandler.Pane;
                                  // Docks the log into the bottom half of the help pane, a 0.5
                                  // share, which makes a nested pane.
                                  ContentOf(pages.Show(Log)).DockHandler.Show(helpPane, DockAlignment.Bottom, 0.5);
                                  TestWorkbench.Pump();
                                  // Show is called again to get the open log part, so that it can
                                  // be closed from its nested place.
                                  pages.ClosePart(pages.Show(Log));

                                  IWorkbenchPart log = pages.Show(Log);
                                  TestWorkbench.Pump();
                                  DockPane logPane = ContentOf(log).DockHandler.Pane;
                                  // The reopened log must be in a new pane, nested below the help
                                  // pane as before.
                                  nested = logPane != helpPane && logPane.NestedDockingStatus.PreviousPane == helpPane
                                           && logPane.NestedDockingStatus.Alignment == DockAlignment.Bottom;
                                  pages.ClosePart(log);
                                  // Goes back to the start layout, so later tests don't find the
                                  // log and help panes nested.
                                  pages.LoadPerspective("ixvivex.ui.workbench.startPerspective");
                              });

            Assert.True(nested);
        }

        [Fact]
        public void APerspectiveWithoutADockPanelLoadsWithThePageShown()
        {
            const string ToolbarsOnly = "ixvivex.ui.workbench.tests.toolbarsOnly";
            bool loaded = false, shown = false;
            TestWorkbench.Run(window =>
                              {
                                  IPageService pages = TestWorkbench.Get<IPageService>();
                                  if (pages.PerspectiveExists(ToolbarsOnly))
                                  {
                                      pages.RemoveUserPerspective(ToolbarsOnly);
                                  }
                                  // The perspective's page holds only a top tool strip panel with
                                  // the main menu; there is no dock panel area.
                                  XmlReader reader = XmlReader.Create(new StringReader(
                                      "<perspective id=\"" + ToolbarsOnly + "\" name=\"Toolbars only\" providerId=\"ixvivex.ui.workbench.dockPanelSuiteIntegration.dockPanelLayoutProvider\">"
                                      + "<pageConfiguration><pageLayout><area type=\"DockPanelPage\" name=\"Page\">"
                                      + "<area type=\"ToolStripPanel\" name=\"TopToolStripPanel\" alignment=\"Top\"><area type=\"ToolStripPanelRow\" name=\"Row0\" index=\"0\">"
                                      + "<content type=\"DockToolStrip\" offset=\"0\" partType=\"ixvivex.ui.workbench.mainMenu\" /></area></area>"
                                      + "</area></pageLayout></pageConfiguration></perspective>"));
                                  // The reader is moved onto the perspective element before the
                                  // configuration reads from it.
                                  reader.MoveToContent();
                                  pages.AddUserPerspective(new PerspectiveConfiguration(reader));
                                  // The finally block restores the start perspective even if
                                  // loading fails, so later tests don't get a page without a dock
                                  // panel.
                                  try
                                  {
                                      pages.LoadPerspective(ToolbarsOnly);
                                      loaded = pages.CurrentPerspective.Id == ToolbarsOnly;
                                      // The page is cast to Control to check that it is visible
                                      // after the load.
                                      shown = ((Control)pages.CurrentPage).Visible;
                                  }
                                  finally
                                  {
                                      pages.LoadPerspective("ixvivex.ui.workbench.startPerspective");
                                      pages.RemoveUserPerspective(ToolbarsOnly);
                                  }
                              });

            Assert.True(loaded);
            Assert.True(shown);
        }

        /// <summary>
        /// Uses the same upward walk as DockStateOf but returns the content itself. Its DockHandler
        /// gives callers the pane and the Show overloads.
        /// </summary>
        private static IDockContent ContentOf(IWorkbenchPart part)
        {
            Control control = part.Widget;
            while (!(control is IDockContent))
            {
                control = control.Parent;
            }
            return (IDockContent)control;
        }
    }
}
