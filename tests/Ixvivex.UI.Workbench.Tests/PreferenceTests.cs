/*
 * Drives the Preferences dialog through the showPreferences command and checks three things: its
 * pages, how it leaves the Properties view, and that a key binding is saved. Each modal dialog is
 * answered through TestWorkbench.CloseNextForm, whose steps run while the dialog is open.
 * Protected WinForms handlers are invoked by reflection in place of real mouse and keyboard input.
 * The key binding test writes through the preference page, reads the saved store file back into a
 * new key binding service, and restores the earlier bindings in a finally block.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Commands;
using Ixvivex.Core.Runtime.Contexts;
using Ixvivex.Core.Runtime.Internal;
using Ixvivex.Core.Runtime.Preference;
using Ixvivex.UI.Actions;
using Ixvivex.UI.Workbench.Internal;
using Xunit;

namespace Ixvivex.UI.Workbench.Tests
{
    [Collection(WorkbenchCollection.Name)]
    public class PreferenceTests
    {
        /// <summary>
        /// The store id serves both as the key passed to GetStore and as the file name under the
        /// Preferences folder.
        /// </summary>
        private const string KeyBindingStore = "ixvivex.ui.workbench.internal.keyBindingPreferenceStore";
        private const string NewAction = "ixvivex.ui.workbench.actions.new";
        /// <summary>
        /// The part type id of the Properties view, used with IsVisible and GetActivePartsByTypeId.
        /// </summary>
        private const string PropertiesView = "ixvivex.ui.propertyEditor.internal.views.propertyEditor";

        /// <summary>
        /// Invokes the protected OnNodeMouseClick with a single left click at 0,0, so the dialog's
        /// NodeMouseClick handling runs without a real mouse.
        /// </summary>
        private static void Click(TreeView tree, TreeNode node)
        {
            typeof(TreeView).GetMethod("OnNodeMouseClick", BindingFlags.Instance | BindingFlags.NonPublic)
                            .Invoke(tree, new object[] { new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, 0, 0) });
        }

        [Fact]
        public void EachPreferencePageOpensUnderItsNameWithItsSettings()
        {
            var names = new List<string>();
            var shown = new List<object>();
            // The steps visit the pages while the dialog is modal, and CloseNextForm then closes
            // it with Cancel.
            TestWorkbench.Run(window => TestWorkbench.CloseNextForm(
                                            () => TestWorkbench.Get<ICommandService>().GetCommand("ixvivex.ui.workbench.internal.commands.showPreferences")
                                                               .Execute(CommandExecutionArguments.CreateEmptyArguments(this)),
                                            DialogResult.Cancel,
                                            dialog =>
                                            {
                                                TreeView pages = StartTests.Find<TreeView>(dialog).Single();
                                                // Only the root nodes are visited, in tree order, so
                                                // the names list follows the order the dialog shows.
                                                foreach (TreeNode node in pages.Nodes)
                                                {
                                                    Click(pages, node);
                                                    names.Add(node.Text);
                                                    // Exactly one grid may hold an object after each
                                                    // click; otherwise Single throws, and CloseNextForm
                                                    // rethrows that failure after the command returns.
                                                    shown.Add(StartTests.Find<PropertyGrid>(dialog).Single(g => g.SelectedObject != null).SelectedObject);
                                                }
                                                // A click on Cancel takes the focus from the pages to the button.
                                                pages.Focus();
                                                StartTests.Find<Button>(dialog).Single(b => b.Name == "cancelButton").Focus();
                                            }));

            // The comparison is ordered, so a change in page order fails the test just as a
            // missing page does.
            Assert.Equal(new[] { "Workbench", "Key Bindings", "Docking" }, names);
            // Each page shows its own settings.
            Assert.Equal(names, shown.Select(page => ((IPreferencePage)page).Name));
        }

        /// <summary>
        /// The test runs once with each answer, and both must leave the part count and the
        /// Properties command working the same way.
        /// </summary>
        [Theory]
        [InlineData(DialogResult.OK)]
        [InlineData(DialogResult.Cancel)]
        public void WindowPropertiesOpensThePropertiesViewAfterThePreferences(DialogResult answer)
        {
            bool shown = false;
            int before = 0, after = 0;
            TestWorkbench.Run(window =>
                              {
                                  ICommandService commands = TestWorkbench.Get<ICommandService>();
                                  // The count is read before the command and after it returns; by
                                  // then CloseNextForm has already closed the modal dialog.
                                  before = TestWorkbench.Get<IPartRegistry>().Parts.Length;
                                  TestWorkbench.CloseNextForm(() => commands.GetCommand("ixvivex.ui.workbench.internal.commands.showPreferences")
                                                                            .Execute(CommandExecutionArguments.CreateEmptyArguments(this)), answer);
                                  after = TestWorkbench.Get<IPartRegistry>().Parts.Length;
                                  // Runs after the dialog is gone, to show that the Properties
                                  // command still works once the preferences have been shown.
                                  commands.GetCommand("ixvivex.ui.propertyEditor.commands.editAndShowProperties").Execute(CommandExecutionArguments.CreateEmptyArguments(this));
                                  IPageService pages = TestWorkbench.Get<IPageService>();
                                  shown = pages.IsVisible(PropertiesView);
                                  // Single expects exactly one Properties part; closing it leaves
                                  // the workbench as the other tests expect.
                                  pages.ClosePart(TestWorkbench.Get<IPartRegistry>().GetActivePartsByTypeId(PropertiesView).Single());
                              });

            // The preferences' part is gone with its dialog.
            Assert.Equal(before, after);
            Assert.True(shown);
        }

        /// <summary>An object as the Properties view edits it: two basic properties and an advanced one.</summary>
        public class Item
        {
            [EditorBrowsable(EditorBrowsableState.Always)]
            public string Name { get; set; } = "item";

            [EditorBrowsable(EditorBrowsableState.Always)]
            public string Description { get; set; }

            /// <summary>
            /// Only this property is Advanced; the Basic rows computed below are expected to leave
            /// it out.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Advanced)]
            public int Id { get; set; }
        }

        [Theory]
        [InlineData(DialogResult.OK)]
        [InlineData(DialogResult.Cancel)]
        public void APreferencePageLeavesThePropertiesViewWithWhatItShows(DialogResult answer)
        {
            // The assertions use reference identity, so the view must keep this very instance, not
            // a copy.
            var item = new Item();
            object during = null, after = null, again = null;
            string[] basic = null;
            TestWorkbench.Run(window =>
                              {
                                  ICommandService commands = TestWorkbench.Get<ICommandService>();
                                  // The object's context menu > Properties.
                                  Action properties = () => commands.GetCommand("ixvivex.ui.propertyEditor.commands.editProperties")
                                                                    .Execute(CommandExecutionArguments.CreateWithSingleParameterArguments(this, ObjectSelection.CreateSelectionParameter(item)));
                                  // The Properties view is shown first, and properties() then
                                  // selects the item in it.
                                  commands.GetCommand("ixvivex.ui.propertyEditor.commands.editAndShowProperties").Execute(CommandExecutionArguments.CreateEmptyArguments(this));
                                  properties();
                                  IWorkbenchPart view = TestWorkbench.Get<IPartRegistry>().GetActivePartsByTypeId(PropertiesView).Single();
                                  // A Func, so that each read finds the grid that is visible at
                                  // that moment; Single fails if none or several are visible.
                                  Func<PropertyGrid> grid = () => StartTests.Find<PropertyGrid>(((IViewPart)view).Widget).Single(g => g.Visible);
                                  TestWorkbench.CloseNextForm(() => commands.GetCommand("ixvivex.ui.workbench.internal.commands.showPreferences")
                                                                            .Execute(CommandExecutionArguments.CreateEmptyArguments(this)),
                                                              answer,
                                                              dialog =>
                                                              {
                                                                  TreeView pages = StartTests.Find<TreeView>(dialog).Single();
                                                                  // Opening the Workbench page puts its settings in a
                                                                  // grid; during is read from the view's grid while
                                                                  // the dialog is still open.
                                                                  Click(pages, pages.Nodes.Cast<TreeNode>().Single(n => n.Text == "Workbench"));
                                                                  during = grid().SelectedObject;
                                                              });
                                  // Read after the dialog has closed, whichever answer closed it.
                                  after = grid().SelectedObject;
                                  properties();
                                  // Read after the item is selected again, so a view left in a
                                  // broken state would show up here.
                                  again = grid().SelectedObject;
                                  // The rows of the Basic tab.
                                  basic = TypeDescriptor.GetProperties(item, grid().BrowsableAttributes.Cast<Attribute>().ToArray())
                                                        .Cast<PropertyDescriptor>().Select(p => p.Name).OrderBy(n => n).ToArray();
                                  TestWorkbench.Get<IPageService>().ClosePart(view);
                              });

            Assert.Same(item, during);
            Assert.Same(item, after);
            Assert.Same(item, again);
            // The OrderBy above makes this comparison independent of the order in which
            // TypeDescriptor returns the properties.
            Assert.Equal(new[] { "Description", "Name" }, basic);
        }

        [Fact]
        public void AKeyBindingConfirmedWithOkIsKeptByTheNextStart()
        {
            Keys keys = Keys.None;
            string shown = null;
            TestWorkbench.Run(window =>
                              {
                                  IPreferenceService preferences = TestWorkbench.Get<IPreferenceService>();
                                  IPreferencePage page = preferences.GetRootPages().Single(p => p.Name == "Key Bindings");
                                  // The page's KeyBindings property; its UITypeEditor is the
                                  // editor that opens the key bindings dialog.
                                  PropertyDescriptor bindings = TypeDescriptor.GetProperties(page)["KeyBindings"];
                                  // Kept so that the finally block can put the page back as it
                                  // was.
                                  object before = bindings.GetValue(page);
                                  try
                                  {
                                      var editor = (UITypeEditor)bindings.GetEditor(typeof(UITypeEditor));
                                      object edited = null;
                                      // The key bindings editor: the action, the global scope, the keys pressed, Set and OK.
                                      shown = TestWorkbench.CloseNextForm(
                                          () => edited = editor.EditValue(null, null, bindings.GetValue(page)),
                                          DialogResult.Cancel,
                                          dialog =>
                                          {
                                              StartTests.Find<ListBox>(dialog).Single(l => l.Name == "m_ActionIdListBox").SelectedItem = NewAction;
                                              StartTests.Find<ComboBox>(dialog).Single(c => c.Name == "m_PartTypeIdComboBox").SelectedItem = "Global";
                                              TextBox sequence = StartTests.Find<TextBox>(dialog).Single(t => t.Name == "m_SequenceField");
                                              // OnKeyDown is protected and is invoked with
                                              // Ctrl+Shift+N, so the sequence field records the
                                              // chord as a real key press would.
                                              typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic)
                                                             .Invoke(sequence, new object[] { new KeyEventArgs(Keys.Control | Keys.Shift | Keys.N) });
                                              StartTests.Find<Button>(dialog).Single(b => b.Name == "m_SetButton").PerformClick();
                                              // OK closes the dialog itself, so CloseNextForm
                                              // finds it no longer visible and does not apply
                                              // Cancel.
                                              StartTests.Find<Button>(dialog).Single(b => b.Name == "okButton").PerformClick();
                                          });
                                      // edited holds what EditValue returned after the dialog
                                      // closed; writing it onto the page is what saves it to the
                                      // store.
                                      bindings.SetValue(page, edited);

                                      // The next start reads the saved store and starts the key binding service on it.
                                      var saved = new KeyBindingSettings();
                                      // The store file sits under the version's local application
                                      // data folder, in Preferences, and is named by the store id.
                                      string file = Path.Combine(Product.GetVersionLocalApplicationDataPath(TestPlatform.CompanyName, TestPlatform.InternalName, "1.0.0.0"),
                                                                 "Preferences", KeyBindingStore);
                                      using (XmlReader reader = XmlReader.Create(file))
                                      {
                                          saved.ReadXml(reader);
                                      }
                                      ((KeyBindingSettings)preferences.GetStore(KeyBindingStore).GetInnerPreferences()).KeyBindings = saved.KeyBindings;
                                      var service = new KeyBindingService(TestWorkbench.Get<IActionService>(), TestWorkbench.Get<IExtensionRegistry>(), TestWorkbench.Get<IPageService>(),
                                                                          preferences, TestWorkbench.Get<IContextService>(), TestWorkbench.Get<ISelectionService>(),
                                                                          TestWorkbench.Get<IStatusService>());
                                      service.Start();
                                      // A missing binding yields Keys.None, which fails the
                                      // assertion below.
                                      keys = service.IsKeyBindingDefined(NewAction) ? service.GetKeys(NewAction) : Keys.None;
                                  }
                                  finally
                                  {
                                      // The bindings as they were, for the next start of the tests.
                                      bindings.SetValue(page, before);
                                  }
                              });

            // The type name of the form that the editor opened, as returned by CloseNextForm.
            Assert.Equal("Dialog", shown);
            Assert.Equal(Keys.Control | Keys.Shift | Keys.N, keys);
        }
    }
}
