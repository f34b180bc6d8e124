/*
 * Drives workbench commands through the main menu and a few other paths inside TestWorkbench.Run,
 * which calls the lambda with the main window. Click opens a top-level menu, finds an entry by the
 * start of its text, closes the menu, clicks the entry and pumps messages. ClickInto posts a mouse
 * press and release through the non-public XplatUI.PostMessage, so the message loop handles them
 * like a real click. Each test stores what it observes in locals inside the lambda and asserts on
 * them after Run returns. The shared WorkbenchCollection keeps xUnit from running these classes in
 * parallel.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Commands;
using Ixvivex.Core.Runtime.Parameterization;
using Ixvivex.Core.Runtime.UndoRedo;
using Ixvivex.UI.WinForms;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;

namespace Ixvivex.UI.Workbench.Tests
{
    [Collection(WorkbenchCollection.Name)]
    public class CommandTests
    {
        /// <summary>Clicks the menu entry "menu > entry..." of the main menu (undo and redo name what they undo).</summary>
        private static void Click(Form window, string menu, string entry)
        {
            // The main menu is found by its name among all tool strips in the window.
            ToolStrip mainMenu = StartTests.Find<ToolStrip>(window).First(s => s.Name == "ixvivex.ui.workbench.mainMenu");
            // The top-level text must match exactly one item.
            var top = (ToolStripDropDownItem)mainMenu.Items.Cast<ToolStripItem>().Single(i => i.Text == menu);
            top.ShowDropDown();
            // StartsWith lets the undo and redo entries match even though their text goes on with
            // what they undo; SingleOrDefault throws if two entries share the prefix.
            ToolStripItem item = top.DropDownItems.Cast<ToolStripItem>().SingleOrDefault(i => i.Text.StartsWith(entry));
            // On a miss the message lists every entry's text in quotes.
            Assert.True(item != null, menu + " holds " + string.Join(", ", top.DropDownItems.Cast<ToolStripItem>().Select(i => "'" + i.Text + "'")));
            // The menu closes before the entry runs, as on a click (a command may rebuild the menu).
            top.HideDropDown();
            item.PerformClick();
            // Pumping lets the command's effects, such as a dialog or a layout change, be
            // processed before the caller checks them.
            TestWorkbench.Pump();
        }

        [Fact]
        public void TheMenuRunsTheWorkbenchCommands()
        {
            // The value starts as "old", matching the old value of the undo action below.
            string value = "old";
            string[] dialogs = null;
            bool logShown = false, startPageBack = false, undone = false, redone = false, messagesRestored = false;
            TestWorkbench.Run(window =>
                              {
                                  IPageService pages = TestWorkbench.Get<IPageService>();
                                  // Each entry holds what CloseNextForm returns for the form the
                                  // command opened. The asserts after Run check some entries by
                                  // index, so the order matters: index 2 is Show View and index 5
                                  // is About.
                                  dialogs = new[]
                                            {
                                                TestWorkbench.CloseNextForm(() => Click(window, "File", "New...")),
                                                TestWorkbench.CloseNextForm(() => Click(window, "File", "Open...")),
                                                TestWorkbench.CloseNextForm(() => Click(window, "Window", "Show View...")),
                                                TestWorkbench.CloseNextForm(() => Click(window, "Window", "Perspectives...")),
                                                TestWorkbench.CloseNextForm(() => Click(window, "Edit", "Preferences...")),
                                                TestWorkbench.CloseNextForm(() => Click(window, "Help", "About...")),
                                                TestWorkbench.CloseNextForm(() => Click(window, "Window", "Page Info"))
                                            };

                                  Click(window, "Window", "Log");
                                  logShown = pages.IsVisible("ixvivex.ui.workbench.internal.views.log");

                                  // Showing and then closing the start page makes sure it is gone,
                                  // so its return can only come from Reset Perspective.
                                  pages.ClosePart(pages.Show("ixvivex.ui.workbench.internal.views.startPage"));
                                  Click(window, "Window", "Reset Perspective");
                                  startPageBack = pages.IsVisible("ixvivex.ui.workbench.internal.views.startPage");

                                  // The flag is set first so that Restore Messages has something
                                  // to clear.
                                  DoNotShowAgainSettingsAccessor.SetDoNotShowAgainForContext("tests", true);
                                  Click(window, "Window", "Restore Messages");
                                  messagesRestored = !DoNotShowAgainSettingsAccessor.GetDoNotShowAgainForContext("tests");

                                  IUndoRedoManager undoRedo = TestWorkbench.Get<IUndoRedoManager>();
                                  // The change is made and its undo action recorded inside a
                                  // committed transaction, so Undo has an entry to revert.
                                  using (ITransaction transaction = undoRedo.CreateTransaction("change"))
                                  {
                                      value = "new";
                                      // The action's setter writes back into value, so undo sets
                                      // "old" and redo sets "new".
                                      undoRedo.AddUndoRedoAction(new UndoRedoPropertyAction<string>("old", "new", v => value = v));
                                      transaction.Commit();
                                  }
                                  Click(window, "Edit", "Undo");
                                  undone = value == "old";
                                  Click(window, "Edit", "Redo");
                                  redone = value == "new";
                              });

            // A null entry means that command opened no form.
            Assert.All(dialogs, Assert.NotNull);
            Assert.Equal("ViewSelectionDialog", dialogs[2]);
            Assert.Equal("AboutBox", dialogs[5]);
            Assert.True(logShown);
            Assert.True(startPageBack);
            Assert.True(undone);
            Assert.True(redone);
            Assert.True(messagesRestored);
        }

        /// <summary>
        /// Clicks the control's centre as the X server reports a click to Mono's WinForms: a press and
        /// a release posted to the window's message queue, which the message loop filters and dispatches.
        /// </summary>
        private static void ClickInto(Control control)
        {
            // Msg and XplatUI are not public, so they are looked up by name in the WinForms
            // assembly.
            Type msg = typeof(Control).Assembly.GetType("System.Windows.Forms.Msg");
            MethodInfo post = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUI")
                                             .GetMethod("PostMessage", BindingFlags.NonPublic | BindingFlags.Static, null, new[] { typeof(IntPtr), msg, typeof(IntPtr), typeof(IntPtr) }, null);
            // The parameter packs y into the high 16 bits and x into the low 16. Division binds
            // before the shift, so a 200 by 100 control gives (50 << 16) | 100.
            var centre = (IntPtr)((control.Height / 2 << 16) | (control.Width / 2));
            // The first post is the press and the second the release, both at the centre. Because
            // they are posted, they go through the window's message queue.
            post.Invoke(null, new object[] { control.Handle, Enum.ToObject(msg, 0x201), (IntPtr)1, centre });
            post.Invoke(null, new object[] { control.Handle, Enum.ToObject(msg, 0x202), IntPtr.Zero, centre });
            // Pumping delivers the posted messages.
            TestWorkbench.Pump();
        }

        [Fact]
        public void AutoHideCollapsesTheClickedViewAndDocksItBack()
        {
            // Unknown marks a state that was never read; if the lambda returns early, back stays
            // Unknown and the assert against docked fails.
            DockState docked = DockState.Unknown, hidden = DockState.Unknown, back = DockState.Unknown;
            TestWorkbench.Run(window =>
                              {
                                  IPageService pages = TestWorkbench.Get<IPageService>();
                                  IWorkbenchPart startPage = pages.Show("ixvivex.ui.workbench.internal.views.startPage");
                                  IWorkbenchPart log = pages.Show("ixvivex.ui.workbench.internal.views.log");
                                  // Nothing is selected until a view is clicked.
                                  pages.SelectedPart = null;
                                  TestWorkbench.Pump();
                                  // The widget's parent is the dock content, and its handler
                                  // reports the dock state.
                                  DockContentHandler content = ((IDockContent)log.Widget.Parent).DockHandler;
                                  docked = content.DockState;

                                  // Clicking into the log makes it the view that Auto Hide acts
                                  // on.
                                  ClickInto(log.Widget);
                                  Click(window, "Window", "Auto Hide");
                                  hidden = content.DockState;
                                  // When Auto Hide did not collapse the view, the rest would have
                                  // nothing to slide out; the assert on hidden reports that case.
                                  if (!DockHelper.IsDockStateAutoHide(hidden))
                                  {
                                      return;
                                  }

                                  // Another view is clicked; then the log slides out, as a click on its tab on the
                                  // strip makes it do, and is clicked into again.
                                  ClickInto(startPage.Widget);
                                  // A collapsed view has no visible area to click until it slides
                                  // out.
                                  content.DockPanel.ActiveAutoHideContent = content.Content;
                                  ClickInto(log.Widget);
                                  // A second Auto Hide must return the view to the state it had
                                  // before the first one.
                                  Click(window, "Window", "Auto Hide");
                                  back = content.DockState;
                                  // Closing the log keeps it from staying open for later tests in
                                  // the same collection.
                                  pages.ClosePart(log);
                              });

            Assert.True(DockHelper.IsDockStateAutoHide(hidden), "Auto Hide left the clicked view " + hidden + ".");
            Assert.Equal(docked, back);
        }

        [Fact]
        public void ShowWebOpensOnlyWebAddresses()
        {
            IStatus status = null;
            // A file URL is passed as the url parameter; the command has to refuse it and report a
            // failed status.
            TestWorkbench.Run(window => status = TestWorkbench.Get<ICommandService>().GetCommand("ixvivex.ui.workbench.internal.commands.showWeb")
                                                              .Execute(CommandExecutionArguments.CreateWithSingleParameterArguments(this, new Parameter("url", "file:///etc/hosts"))));

            Assert.False(status.Succeeded);
        }
    }
}
