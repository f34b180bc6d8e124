/*
 * Checks the property-editing service inside a running test workbench: each test runs its body
 * through TestWorkbench.Run, pulls services from the workbench and inspects the editor widgets.
 * The first two tests find the one active properties view by its type id and read the PropertyGrid
 * inside its widget. The third switches the stored default display mode to modal and reads the
 * dialog from a timer tick. The fourth reads settings XML that has no display mode into a fresh
 * settings object. Tests that need the view closed close every active one first, because an open
 * view would take the edited objects.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using Ixvivex.Core.Runtime.Preference;
using Ixvivex.Core.Runtime.UndoRedo;
using Ixvivex.UI.PropertyEditor;
using Ixvivex.UI.Workbench;
using Xunit;

namespace Ixvivex.UI.Editors.Tests
{
    /// <summary>
    /// The property editor.
    /// </summary>
    public class PropertyEditorTests
    {
        /// <summary>
        /// Type id under which the part registry lists active properties views; used both to find
        /// the view and to close it.
        /// </summary>
        private const string PropertiesView = "ixvivex.ui.propertyEditor.internal.views.propertyEditor";

        private static PropertyGrid GridOfPropertiesView()
        {
            // Single() throws unless exactly one properties view is active, so a view must already
            // be open, for example through EditProperties in View mode.
            var part = (IViewPart)TestWorkbench.Get<IPartRegistry>().GetActivePartsByTypeId(PropertiesView).Single();
            // The grid is searched only within this view's widget, so a grid elsewhere in the
            // window is never returned.
            return TestWorkbench.Find<PropertyGrid>(part.Widget);
        }

        [Fact]
        public void ThePropertiesViewEditsTheObjectsAndUndoShowsTheObjectWhoseChangeIsUndone()
        {
            TestWorkbench.Run(window =>
            {
                var service = TestWorkbench.Get<IPropertyEditorService>();
                IUndoRedoManager undoRedoManager = TestWorkbench.Get<IUndoRedoManager>();
                var first = new Gadget { Name = "first" };
                var second = new Gadget { Name = "second" };

                // View mode opens the properties view, which must exist before
                // GridOfPropertiesView can find it.
                service.EditProperties(first, DisplayMode.View);
                PropertyGrid grid = GridOfPropertiesView();
                Assert.Same(first, grid.SelectedObject);
                // The grid's parent carries the caption "Basic", the first of the tabs the modal
                // dialog shows (Basic, Advanced).
                Assert.Equal("Basic", grid.Parent.Text);
                // The undo action keeps the old name "first" and a setter, and the assignment
                // after it makes the change, so Undo later writes "first" back through the setter.
                undoRedoManager.DoTransaction("Rename", u =>
                {
                    u.AddUndoRedoAction(new UndoRedoPropertyAction<string>(first.Name, "renamed", name => first.Name = name));
                    first.Name = "renamed";
                }, false);

                // The one properties view takes the next objects, one or several.
                service.EditProperties(second, DisplayMode.View);
                // The same grid instance shows that the view is reused rather than a second one
                // opened.
                Assert.Same(grid, GridOfPropertiesView());
                Assert.Same(second, grid.SelectedObject);
                // An array hands several objects to the view at once, and the grid reports them
                // through SelectedObjects in the same order.
                service.EditProperties(new object[] { first, second }, DisplayMode.View);
                Assert.Equal(new object[] { first, second }, grid.SelectedObjects);

                // Besides restoring the name, Undo puts the renamed object back into the grid,
                // although the grid last held both objects.
                undoRedoManager.Undo();
                Assert.Equal("first", first.Name);
                Assert.Same(first, grid.SelectedObject);
            });
        }

        [Fact]
        public void SeveralObjectsOpenThePropertiesViewWithThem()
        {
            TestWorkbench.Run(window =>
            {
                // Closing every properties view first means the call below must open a new view,
                // already holding both objects.
                foreach (IWorkbenchPart part in TestWorkbench.Get<IPartRegistry>().GetActivePartsByTypeId(PropertiesView))
                {
                    TestWorkbench.Get<IPageService>().ClosePart(part);
                }
                var first = new Gadget { Name = "first" };
                var second = new Gadget { Name = "second" };

                TestWorkbench.Get<IPropertyEditorService>().EditProperties(new object[] { first, second }, DisplayMode.View);

                Assert.Equal(new object[] { first, second }, GridOfPropertiesView().SelectedObjects);
            });
        }

        [Fact]
        public void TheDisplayModeOfThePreferenceStoreShowsTheEditorInADialogWithItsTabs()
        {
            TestWorkbench.Run(window =>
            {
                // An open properties view would take the object instead.
                foreach (IWorkbenchPart part in TestWorkbench.Get<IPartRegistry>().GetActivePartsByTypeId(PropertiesView))
                {
                    TestWorkbench.Get<IPageService>().ClosePart(part);
                }
                // The store's inner preferences object is cast to the settings interface so its
                // default display mode can be changed directly.
                IPreferenceStore store = TestWorkbench.Get<IPreferenceService>().GetStore("ixvivex.ui.propertyEditor.preferenceStore");
                var settings = (IPropertyEditorSettings)store.GetInnerPreferences();
                // With Modal as default, EditProperties with DisplayMode.Default shows a modal
                // dialog and does not return until that dialog closes.
                settings.DefaultDisplayMode = DisplayMode.Modal;

                var gadget = new Gadget { Name = "gadget" };
                object shown = null;
                string[] tabs = null;
                // A Windows Forms timer ticks on the UI thread's message loop, which keeps running
                // inside the modal dialog, so every 100 ms the handler can look for it.
                var timer = new Timer { Interval = 100 };
                timer.Tick += (sender, e) =>
                {
                    Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(form => form.Modal);
                    // Before the dialog opens no form is modal, so the tick returns and waits for
                    // the next one.
                    if (dialog == null)
                        return;
                    // Stopping before reading keeps a later tick from handling another modal form.
                    timer.Stop();
                    shown = TestWorkbench.Find<PropertyGrid>(dialog).SelectedObject;
                    tabs = TestWorkbench.Find<TabControl>(dialog).TabPages.Cast<TabPage>().Select(page => page.Text).ToArray();
                    // Closing the dialog ends its modal loop, so the blocked EditProperties call
                    // returns.
                    dialog.Close();
                };
                timer.Start();
                try
                {
                    TestWorkbench.Get<IPropertyEditorService>().EditProperties(gadget, DisplayMode.Default);
                }
                finally
                {
                    // The finally block restores View mode even if EditProperties throws, so later
                    // tests reading the same store do not get Modal.
                    timer.Dispose();
                    settings.DefaultDisplayMode = DisplayMode.View;
                }

                Assert.Same(gadget, shown);
                Assert.Equal(new[] { "Basic", "Advanced" }, tabs);
            });
        }

        [Fact]
        public void SettingsStoredWithoutADisplayModeLoadWithTheDefaultOne()
        {
            TestWorkbench.Run(window =>
            {
                // Only the runtime type of the stored settings is used: a fresh instance of it is
                // created, so current values do not affect what ReadXml yields.
                object stored = TestWorkbench.Get<IPreferenceService>().GetStore("ixvivex.ui.propertyEditor.preferenceStore").GetInnerPreferences();
                var settings = (IPropertyEditorSettings)Activator.CreateInstance(stored.GetType());

                // The XML sets only showPropertyEditorOnSelectionChanges; there is no display mode
                // attribute for ReadXml to read.
                using (XmlReader reader = XmlReader.Create(new StringReader("<propertyEditorSettings showPropertyEditorOnSelectionChanges=\"True\" />")))
                {
                    ((IXmlSerializable)settings).ReadXml(reader);
                }

                // With no mode in the XML, the settings come out in View mode.
                Assert.Equal(DisplayMode.View, settings.DefaultDisplayMode);
            });
        }
    }
}
