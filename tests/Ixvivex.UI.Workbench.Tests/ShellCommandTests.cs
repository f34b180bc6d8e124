/*
 * The helpers read a start-page link out of a content provider's HTML and run it through the URI
 * service as the page does. The tests run workbench commands inside TestWorkbench.Run and check
 * views, perspectives, recent files, key bindings and the perspective store file. Modal dialogs
 * are found by polling Application.OpenForms on a timer, either directly or through
 * TestWorkbench.CloseNextForm.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Commands;
using Ixvivex.UI.Internal.UA.CheatSheet;
using Ixvivex.UI.UA.CheatSheet;
using Xunit;

namespace Ixvivex.UI.Workbench.Tests
{
    /// <summary>
    /// Window > Show View..., the commands that the start page's links and Reset Perspective run,
    /// the contextual-help key binding and the removal of a user perspective.
    /// </summary>
    [Collection(WorkbenchCollection.Name)]
    public class ShellCommandTests
    {
        /// <summary>
        /// The type id of the log view, used both to show and close it and to choose it in the
        /// dialog.
        /// </summary>
        private const string LogView = "ixvivex.ui.workbench.internal.views.log";

        /// <summary>The address of the start page's link with the given text, from its content provider.</summary>
        private static string Link(string providerId, string text)
        {
            IHtmlContentProvider provider;
            Assert.True(TestWorkbench.Get<IContentProviderManager>().TryGetProvider(providerId, out provider));
            // Matches only anchors written exactly as a tag with a single quoted href and plain
            // text; for example, an anchor with href x and text Empty yields x. Single fails if no
            // link or several links carry the text.
            return Regex.Matches(provider.GetContent(), "<a href=\"(?<href>[^\"]*)\">(?<text>[^<]*)</a>").Cast<Match>()
                        .Single(m => m.Groups["text"].Value == text).Groups["href"].Value;
        }

        /// <summary>Runs a start-page link as the page does: through the URI service.</summary>
        private static IStatus Follow(string link)
        {
            return TestWorkbench.Get<IUriService>().Handle(new Uri(link));
        }

        [Fact]
        public void ShowViewListsTheViewsByNameAtAReadableSizeAndShowsTheChosenOne()
        {
            string[] names = null;
            System.Drawing.Size size = default(System.Drawing.Size);
            bool shown = false;
            TestWorkbench.Run(window =>
                              {
                                  IPageService pages = TestWorkbench.Get<IPageService>();
                                  // The log view is shown and then closed, so that the IsVisible
                                  // check after OK sees the view that the dialog opened.
                                  pages.ClosePart(pages.Show(LogView));
                                  // Execute blocks while the dialog is modal; the timer's ticks
                                  // still run in the dialog's message loop every 100 ms until the
                                  // dialog is found.
                                  var timer = new Timer { Interval = 100 };
                                  timer.Tick += (sender, e) =>
                                                {
                                                    // Matched by type name and visibility; until the
                                                    // dialog shows, the tick returns and polling
                                                    // continues.
                                                    Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "ViewSelectionDialog" && f.Visible);
                                                    if (dialog == null)
                                                    {
                                                        return;
                                                    }
                                                    // Stopped before acting, so that only one tick
                                                    // handles the dialog.
                                                    timer.Stop();
                                                    ListBox list = StartTests.Find<ListBox>(dialog).Single();
                                                    names = list.Items.Cast<object>().Select(list.GetItemText).ToArray();
                                                    size = dialog.ClientSize;
                                                    // IndexOf gives -1 if Log is missing, which leaves
                                                    // nothing selected; the Contains assertion then
                                                    // reports the missing name.
                                                    list.SelectedIndex = Array.IndexOf(names, "Log");
                                                    StartTests.Find<Button>(dialog).Single(b => b.Text == "OK").PerformClick();
                                                };
                                  timer.Start();
                                  TestWorkbench.Get<ICommandService>().GetCommand("ixvivex.ui.workbench.internal.commands.showViewSelectionDialog")
                                               .Execute(CommandExecutionArguments.CreateEmptyArguments(this));
                                  // Disposed once the dialog has closed; if it never showed, names
                                  // stays null and the assertions fail.
                                  timer.Dispose();
                                  TestWorkbench.Pump();
                                  shown = pages.IsVisible(LogView);
                              });

            Assert.Contains("Log", names);
            Assert.Contains("Start Page", names);
            // The dialog's client area must be at least 300 by 250.
            Assert.True(size.Width >= 300 && size.Height >= 250, "The dialog is " + size);
            Assert.True(shown);
        }

        [Fact]
        public void ResetPerspectivesCloseCommandClosesTheWorkbenchAsTheUserDoes()
        {
            // Null means the Closing handler never ran, which Assert.Equal(false, forced) tells
            // apart from a forced close.
            bool? forced = null;
            bool open = false;
            TestWorkbench.Run(window =>
                              {
                                  // A closing handler cancels the close (which a forced close ignores), so the workbench stays for the other tests.
                                  IWorkbench workbench = TestWorkbench.Get<IWorkbench>();
                                  EventHandler<ClosingEventArgs> cancel = (sender, e) =>
                                                                          {
                                                                              forced = e.Forced;
                                                                              e.Cancel = true;
                                                                          };
                                  workbench.Closing += cancel;
                                  try
                                  {
                                      TestWorkbench.Get<ICommandService>().GetCommand("ixvivex.ui.workbench.internal.closeWorkbenchCommand")
                                                   .Execute(CommandExecutionArguments.CreateEmptyArguments(this));
                                  }
                                  finally
                                  {
                                      workbench.Closing -= cancel;
                                  }
                                  TestWorkbench.Pump();
                                  // Read after Pump, so a close that the handler failed to cancel
                                  // would show as a hidden window.
                                  open = window.Visible;
                              });

            Assert.Equal(false, forced);
            Assert.True(open);
        }

        [Fact]
        public void TheStartPagesPerspectiveLinksLoadThePerspective()
        {
            string emptyLoaded = null, startLoaded = null;
            TestWorkbench.Run(window =>
                              {
                                  IPageService pages = TestWorkbench.Get<IPageService>();
                                  // The link must succeed before the perspective is read, so a
                                  // failed link is not taken for the previous perspective.
                                  Assert.True(Follow(Link("ixvivex.ui.internal.pageContentProviders.perspectives", "Empty")).Succeeded);
                                  emptyLoaded = pages.CurrentPerspective.Id;
                                  Assert.True(Follow(Link("ixvivex.ui.internal.pageContentProviders.perspectives", "Start")).Succeeded);
                                  startLoaded = pages.CurrentPerspective.Id;
                              });

            Assert.Equal("ixvivex.ui.workbench.emptyPerspective", emptyLoaded);
            Assert.Equal("ixvivex.ui.workbench.startPerspective", startLoaded);
        }

        [Fact]
        public void TheStartPagesRecentFileLinksShowTheFilesInformation()
        {
            // A fresh name, so that Link's Single cannot match an entry left by another run.
            string name = Guid.NewGuid().ToString("N") + ".db";
            IStatus status = null;
            string shown = null;
            TestWorkbench.Run(window =>
                              {
                                  // The entry as the open-database command writes it.
                                  const string Command = "command://starterKits.DynamicStartPage.showFileInfoCommand";
                                  // The path points into the temp folder; the test does not create
                                  // the file there, and the assertions only check the status and
                                  // that a form showed.
                                  TestWorkbench.Get<IRecentFilesService>().Add(new RecentFileEntry(name, Path.Combine(Path.GetTempPath(), name), Command,
                                                                                                   new Dictionary<string, string> { { "filename", name }, { "command", Command } }));
                                  string link = Link("ixvivex.ui.internal.pageContentProviders.recentFiles", name);
                                  // The link's command opens a form, which is answered with OK;
                                  // shown stays null if no form appeared.
                                  shown = TestWorkbench.CloseNextForm(() => status = Follow(link), DialogResult.OK);
                              });

            Assert.True(status.Succeeded);
            Assert.NotNull(shown);
        }

        [Fact]
        public void F1IsTheKeyOfHelpUnderTheContextualHelpBindingsId()
        {
            Keys keys = Keys.None;
            // Reads the keys that the running service holds for the help contents action.
            TestWorkbench.Run(window => keys = TestWorkbench.Get<IKeyBindingService>().GetKeys("ixvivex.ui.workbench.actions.helpContents"));

            Assert.Equal(Keys.F1, keys);
        }

        [Fact]
        public void ARemovedUserPerspectiveIsRemovedFromTheStoredPreferences()
        {
            // A unique id, so that a leftover entry from an earlier run cannot satisfy the
            // Contains checks.
            string id = "tests.perspective." + Guid.NewGuid().ToString("N");
            bool storedAfterAdd = false, storedAfterRemove = true;
            TestWorkbench.Run(window =>
                              {
                                  IPageService pages = TestWorkbench.Get<IPageService>();
                                  string file = Path.Combine(TestWorkbench.Get<IProduct>().PlatformConfiguration.Preferences.Path,
                                                             "ixvivex.ui.workbench.internal.perspectivePreferenceStore");
                                  pages.AddUserPerspective(new PerspectiveConfiguration(pages.CreatePerspectiveFromCurrentLayout(id, "Mine", "", "defaulticons.world.png")));
                                  // The file is read right after each call, so the test expects
                                  // the store to be written by the time the call returns.
                                  storedAfterAdd = File.ReadAllText(file).Contains(id);
                                  pages.RemoveUserPerspective(id);
                                  storedAfterRemove = File.ReadAllText(file).Contains(id);
                              });

            Assert.True(storedAfterAdd);
            Assert.False(storedAfterRemove);
        }
    }
}
