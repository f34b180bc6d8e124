using System.IO;
using System.Windows.Forms;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Internal;
using Ixvivex.UI.Workbench;
using Ixvivex.UI.Workbench.Internal;
using Xunit;

namespace Vellalia.SyntaxEditor.Tests
{
    public class ViewTests
    {
        /// <summary>
        /// The folder the test assembly was built to, not the copy the test runner loads it from.
        /// </summary>
        private static readonly string s_BinPath = Path.GetDirectoryName(new System.Uri(typeof(ViewTests).Assembly.CodeBase).LocalPath);

        [Fact]
        public void TheWorkbenchFindsTheEditorViewAndBuildsItsWidget()
        {
            ProductProvider provider = new ProductProvider("ixvivex.core.runtime.serviceLauncher")
                                           {
                                               OverrideName = "Syntax Editor Tests",
                                               OverrideInternalName = "Vellalia.SyntaxEditor.Tests",
                                               OverrideCompanyName = "Vellalia Hamburg GmbH",
                                               OverrideVersion = new ProductVersion(1, 0, 0, 0)
                                           };
            provider.PlatformConfiguration.BundlePathUsage = BundlePathUsage.Replace;
            provider.PlatformConfiguration.AddBundlePath(new BundlePathConfiguration(s_BinPath));
            // The runtime and the editor's bundle; the workbench itself is not started.
            provider.PlatformConfiguration.AssemblyFilter.PositiveIncludeByDefault = false;
            provider.PlatformConfiguration.AssemblyFilter.Include("Ixvivex.Core.Runtime.dll");
            provider.PlatformConfiguration.AssemblyFilter.Include("Ixvivex.Core.Runtime.Internal.dll");
            provider.PlatformConfiguration.AssemblyFilter.Include("Vellalia.SyntaxEditor.dll");
            using (var platform = new Platform(provider, new CommandLineArguments(new string[0])))
            {
                IApplicationLaunchable launchable;
                Assert.Equal(0, platform.Launch(out launchable));

                // As the workbench's part registry reads the views and builds one.
                ViewConfiguration view = new ConfigurationSupplier<ViewConfiguration>(platform.Resolve<IExtensionRegistry>())
                    .Fetch("ixvivex.ui.workbench.views")["vellalia.syntaxEditor.views.syntaxEditor"];
                Assert.Equal("Syntax Editor", view.Name);
                IView editorView = platform.Resolve<IObjectBuilderService>().BuildTransient<IView>(view.Implementation);

                var editor = (SyntaxEditorControl)editorView.Widget;
                Assert.Same(editor, editorView.Widget);
                Assert.Equal(DockStyle.Fill, editor.Dock);
                Assert.Equal("Cs", editor.SyntaxLanguage);
            }
        }
    }
}
