using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using Ixvivex.Core.Runtime.Preference;
using Xunit;

namespace Ixvivex.UI.Workbench.Tests
{
    [Collection(WorkbenchCollection.Name)]
    public class KeyBindingsTests
    {
        [Fact]
        public void TheKeyBindingsPreferencePageEditsTheBindingsInTheKeyBindingsEditor()
        {
            string[] pages = null;
            string editor = null;
            TestWorkbench.Run(window =>
                              {
                                  IPreferenceService preferences = TestWorkbench.Get<IPreferenceService>();
                                  // Only the names of the root pages are kept, to check that the
                                  // page exists.
                                  pages = preferences.GetRootPages().Select(p => p.Name).ToArray();
                                  object settings = preferences.GetStore("ixvivex.ui.workbench.internal.keyBindingPreferenceStore").GetInnerPreferences();
                                  PropertyDescriptor keyBindings = TypeDescriptor.GetProperties(settings)["KeyBindings"];
                                  var typeEditor = (UITypeEditor)keyBindings.GetEditor(typeof(UITypeEditor));
                                  // With no context and no provider, the type editor still opens
                                  // its own dialog. CloseNextForm closes it and returns its name.
                                  editor = TestWorkbench.CloseNextForm(() => typeEditor.EditValue(null, null, keyBindings.GetValue(settings)));
                              });

            Assert.Contains("Key Bindings", pages);
            Assert.Equal("Dialog", editor);
        }
    }
}
