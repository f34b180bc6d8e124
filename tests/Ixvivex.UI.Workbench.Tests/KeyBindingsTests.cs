/*
 * Tests of the key bindings, run on the UI thread of the one shared workbench. The first test
 * checks the preference page and opens the editor of the KeyBindings property. The second test
 * adds a user binding in two spellings, fires it with a key press and restores the old list.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using Ixvivex.Core.Runtime.Preference;
using Ixvivex.UI.Workbench.Internal;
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
                                  pages = preferences.GetRootPages().Select(p => p.Name).ToArray();
                                  object settings = preferences.GetStore("ixvivex.ui.workbench.internal.keyBindingPreferenceStore").GetInnerPreferences();
                                  PropertyDescriptor keyBindings = TypeDescriptor.GetProperties(settings)["KeyBindings"];
                                  // With a null context and provider, EditValue opens the editor's
                                  // form modally; CloseNextForm closes that form and returns its
                                  // type name.
                                  var typeEditor = (UITypeEditor)keyBindings.GetEditor(typeof(UITypeEditor));
                                  editor = TestWorkbench.CloseNextForm(() => typeEditor.EditValue(null, null, keyBindings.GetValue(settings)));
                              });

            Assert.Contains("Key Bindings", pages);
            Assert.Equal("Dialog", editor);
        }

        [Theory]
        [InlineData("Control+Shift+B")]
        [InlineData("shift+control+b")]
        public void AKeyBindingFiresForItsKeysHoweverItsSequenceSpellsAndOrdersThem(string sequence)
        {
            bool handled = false;
            string shown = null;
            TestWorkbench.Run(window =>
                              {
                                  var settings = (KeyBindingSettings)TestWorkbench.Get<IPreferenceService>()
                                                                                  .GetStore("ixvivex.ui.workbench.internal.keyBindingPreferenceStore").GetInnerPreferences();
                                  // The old list is kept so that the finally block can restore it
                                  // for the later tests in the shared workbench.
                                  List<KeyBinding> before = settings.KeyBindings;
                                  try
                                  {
                                      // Replacing the list rebuilds the bindings of the running service.
                                      var binding = new KeyBindingConfiguration("tests.about", sequence, "", "ixvivex.ui.workbench.actions.about", false);
                                      settings.KeyBindings = before.Concat(new[] { new KeyBinding(SourceStatus.UserDefined, binding) }).ToList();
                                      // The press is Control+Shift+B, which matches either
                                      // spelling.
                                      var press = new KeyEventArgs(Keys.Control | Keys.Shift | Keys.B);
                                      // The bound about action opens the AboutBox modally;
                                      // CloseNextForm closes it so that HandleKeyEvent returns.
                                      shown = TestWorkbench.CloseNextForm(() => TestWorkbench.Get<IKeyBindingService>().HandleKeyEvent(press));
                                      // Handled is read after the call, to show that the service
                                      // took the key event.
                                      handled = press.Handled;
                                  }
                                  finally
                                  {
                                      settings.KeyBindings = before;
                                  }
                              });

            Assert.True(handled);
            Assert.Equal("AboutBox", shown);
        }
    }
}
