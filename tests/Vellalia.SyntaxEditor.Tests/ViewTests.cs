/*
 * Starts a test platform with the runtime bundles and the syntax editor bundle, but not the
 * workbench. It looks up the syntax editor view in the extension registry as the workbench does,
 * builds it through the object builder and checks the widget it supplies.
 */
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
        [Fact]
        public void TheWorkbenchFindsTheEditorViewAndBuildsItsWidget()
        {
            // The runtime and the editor's bundle; the workbench itself is not started.
            using (Platform platform = TestPlatform.Start(TestPlatform.CreateProvider("Syntax Editor Tests", false, "Ixvivex.Core.Runtime",
                                                                                      "Ixvivex.Core.Runtime.Internal", "Vellalia.SyntaxEditor")))
            {
                // As the workbench's part registry reads the views and builds one.
                ViewConfiguration view = new ConfigurationSupplier<ViewConfiguration>(platform.Resolve<IExtensionRegistry>())
                    .Fetch("ixvivex.ui.workbench.views")["vellalia.syntaxEditor.views.syntaxEditor"];
                Assert.Equal("Syntax Editor", view.Name);
                IView editorView = platform.Resolve<IObjectBuilderService>().BuildTransient<IView>(view.Implementation);

                var editor = (SyntaxEditorControl)editorView.Widget;
                // Reading Widget twice gives the same control, so the view creates it once and
                // then reuses it.
                Assert.Same(editor, editorView.Widget);
                Assert.Equal(DockStyle.Fill, editor.Dock);
                Assert.Equal("Cs", editor.SyntaxLanguage);
            }
        }
    }
}
