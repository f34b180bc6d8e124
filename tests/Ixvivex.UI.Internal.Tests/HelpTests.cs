/*
 * Follows help from activation to presentation: files written into a help folder beside the
 * program are read by the HTML and CHM providers, and a recording presenter captures the request.
 * Static fields of TestHelpContextActivator and RecordingHelpPresenter carry the reference id in
 * and the presented request out, so both are set before activation.
 */
using System.IO;
using System.Linq;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Internal;
using Ixvivex.Core.Runtime.Parameterization;
using Ixvivex.UI.Internal.UA.Help;
using Ixvivex.UI.UA.Help;
using Xunit;

namespace Ixvivex.UI.Internal.Tests
{
    /// <summary>
    /// The help manager with its providers and presenters.
    /// </summary>
    public class HelpTests
    {
        [Fact]
        public void ActivatedHelpIsPreparedByTheHtmlAndChmProvidersAndPresented()
        {
            using (Platform platform = TestPlatform.Start())
            {
                // The help folder beside the program: the HTML topics and the CHM file with the id map both read.
                IProduct product = platform.Resolve<IProduct>();
                // The help folder sits under the product's startup path, where the providers look
                // for topics, the CHM file and its id map.
                string help = Path.Combine(product.PlatformConfiguration.StartupPath, "help");
                Directory.CreateDirectory(help);
                File.WriteAllText(Path.Combine(help, "topic.htm"), "<html/>");
                File.WriteAllText(Path.Combine(help, product.InternalName + ".chm"), string.Empty);
                // The first line maps the reference id to the anchor results and the file
                // topic.htm; the define line gives the CHM id 1001 checked below.
                File.WriteAllText(Path.Combine(help, product.InternalName + ".id"), "ixvivex.tests.topic, results, topic.htm;\n#define ixvivex_tests_topic 1001\n");
                TestHelpContextActivator.ReferenceId = "ixvivex.tests.topic";
                RecordingHelpPresenter.Presented = null;

                IHelpManager helpManager = platform.Resolve<IHelpManager>();
                // The context must be configured before Activate can find help under the same id.
                Assert.NotNull(helpManager.ConfigureHelpContext(this, "ixvivex.ui.internal.tests.help.main", "ixvivex.ui.internal.tests.help"));
                helpManager.Activate("ixvivex.ui.internal.tests.help", new IParameter[0]);

                // The presented request's user data is keyed by parameter id so each provider's
                // output can be read by name.
                var userData = RecordingHelpPresenter.Presented.UserData.ToDictionary(parameter => parameter.Id, parameter => parameter.Value);
                var html = (HelpDisplayArgument)userData["HtmlHelpContent"];
                Assert.Equal(HelpLocation.Local, html.Location);
                Assert.Equal("results", html.LocalAnchor);
                Assert.Equal(Path.Combine(help, "topic.htm"), html.LocalFilename);
                Assert.Equal(Path.Combine(help, product.InternalName + ".chm"), userData["ChmHelpFile"]);
                Assert.Equal("1001", userData["ChmHelpId"]);
            }
        }
    }
}
