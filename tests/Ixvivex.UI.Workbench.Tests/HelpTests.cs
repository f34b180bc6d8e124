/*
 * Runs the F1 help command with the start page focused and checks that the help view opens and
 * that the F1 help context received the start page's local file and anchor. It first creates a
 * help folder beside the program's startup path, copies in the start page and an id map renamed
 * after the product's internal name, and closes any help view before selecting the start page.
 */
using System.IO;
using System.Linq;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Commands;
using Ixvivex.Core.Runtime.Parameterization;
using Ixvivex.UI.UA.Help;
using Ixvivex.UI.UA.Help.Contexts;
using Xunit;

namespace Ixvivex.UI.Workbench.Tests
{
    [Collection(WorkbenchCollection.Name)]
    public class HelpTests
    {
        private const string HelpView = "ixvivex.ui.workbench.internal.views.help";

        [Fact]
        public void F1HelpOpensTheHelpViewWithThePageOfTheSelectedView()
        {
            string help = null;
            bool shown = false;
            IHelpDisplayArgument page = null;
            TestWorkbench.Run(window =>
                              {
                                  // The help folder beside the program holds the pages and the id map named after the product.
                                  IProduct product = TestWorkbench.Get<IProduct>();
                                  help = Path.Combine(product.PlatformConfiguration.StartupPath, "help");
                                  // CreateDirectory does nothing when the folder exists, and
                                  // File.Copy overwrites, so a rerun works.
                                  Directory.CreateDirectory(help);
                                  File.Copy(Path.Combine(TestPlatform.BinPath, "help", "StartPage.html"), Path.Combine(help, "StartPage.html"), true);
                                  File.Copy(Path.Combine(TestPlatform.BinPath, "help", "Vellalia.Workbench.id"), Path.Combine(help, product.InternalName + ".id"), true);

                                  IPageService pages = TestWorkbench.Get<IPageService>();
                                  // A help view that an earlier test left hidden would take the help without showing.
                                  pages.ClosePart(pages.Show(HelpView));
                                  IWorkbenchPart startPage = pages.Show("ixvivex.ui.workbench.internal.views.startPage");
                                  pages.SelectedPart = startPage;
                                  // Help > Help and F1 run this command, which finds the focused widget itself.
                                  window.Activate();
                                  startPage.Widget.Focus();
                                  TestWorkbench.Get<ICommandService>().GetCommand("ixvivex.ui.workbench.internal.commands.requestF1Help")
                                               .Execute(CommandExecutionArguments.CreateEmptyArguments(this));
                                  TestWorkbench.Pump();

                                  shown = pages.IsVisible(HelpView);
                                  // The workbench's F1 help context holds what its displays were given.
                                  IHelpContext context = TestWorkbench.Get<IHelpManager>().ConfigureHelpContext(window, "ixvivex.ui.workbench.f1HelpContext.default", "ixvivex.ui.workbench.f1HelpContextType");
                                  // The argument stored under HtmlHelpContent is what the help
                                  // display was given; Single fails if it is missing or appears
                                  // twice.
                                  page = (IHelpDisplayArgument)context.HelpContextData.UserData.Single(p => p.Id == "HtmlHelpContent").Value;
                                  pages.ClosePart(pages.Show(HelpView));
                              });

            Assert.True(shown);
            // The expected page is the copied StartPage.html in the startup help folder, with the
            // anchor startPage.
            Assert.Equal(Path.Combine(help, "StartPage.html"), page.LocalFilename);
            Assert.Equal("startPage", page.LocalAnchor);
        }
    }
}
