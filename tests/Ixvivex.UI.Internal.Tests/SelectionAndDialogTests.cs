/*
 * Checks, each on a fresh Platform, the selection service and the dialog factory. The selection
 * check registers a provider, records before and after events through Describe, and shows that a
 * selection made after a committed transaction is undone together with it. The dialog check
 * creates a customizable dialog for an adaptee and shows the three message kinds through
 * RecordingDialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Internal;
using Ixvivex.Core.Runtime.UndoRedo;
using Ixvivex.UI.Dialogs;
using Xunit;

namespace Ixvivex.UI.Internal.Tests
{
    /// <summary>
    /// The selection service and the dialog factory.
    /// </summary>
    public class SelectionAndDialogTests
    {
        /// <summary>
        /// Returns the selected element's text for an object selection and "nothing" for any other
        /// selection or null.
        /// </summary>
        private static string Describe(ISelection selection)
        {
            var objectSelection = selection as IObjectSelection;
            return objectSelection != null ? objectSelection.SelectedElement.ToString() : "nothing";
        }

        [Fact]
        public void SelectionChangesAreAnnouncedBeforeAndAfterAndUndone()
        {
            using (Platform platform = TestPlatform.Start())
            {
                ISelectionService selectionService = platform.GetService<ISelectionService>();
                var provider = new SelectionProvider("ixvivex.ui.internal.tests.list");
                selectionService.Register(provider);
                var events = new List<string>();
                // The pre-listener is bound to this provider's id and runs before the change, so
                // it still sees the old selection.
                selectionService.AddPreSelectionListener(provider.SelectionProviderId, (sender, e) => events.Add("before " + Describe(selectionService.CurrentSelection)));
                selectionService.AddPostSelectionListener((sender, e) => events.Add("after " + Describe(selectionService.CurrentSelection)));

                IUndoRedoManager undoRedoManager = platform.Resolve<IUndoRedoManager>();
                string name = "old";
                // A visible step is committed first so the selection step has something to be
                // undone with.
                using (ITransaction transaction = undoRedoManager.CreateTransaction("Rename"))
                {
                    undoRedoManager.AddUndoRedoAction(new UndoRedoPropertyAction<string>(name, "new", v => name = v));
                    transaction.Commit();
                }

                provider.Select("first");
                // The before event sees no selection ("nothing"), the after event sees "first".
                Assert.Equal(new[] { "before nothing", "after first" }, events);

                // The selection step is invisible: it is undone with the visible step below it.
                undoRedoManager.Undo();
                // One Undo reverts both the selection and the rename.
                Assert.True(selectionService.CurrentSelection.Empty);
                Assert.Equal("old", name);
            }
        }

        [Fact]
        public void DialogFactoryBuildsRegisteredDialogsWrapsAdapteesAndShowsMessages()
        {
            using (Platform platform = TestPlatform.Start())
            {
                IDialogFactory dialogFactory = platform.Resolve<IDialogFactory>();
                var created = new List<IDialog>();
                // DialogCreated is raised for each dialog the factory builds, collected here to
                // compare below.
                dialogFactory.DialogCreated += (sender, e) => created.Add(e.Dialog);

                var adaptee = new Version(1, 0);
                ICustomizableDialog dialog = dialogFactory.CreateDialog<ICustomizableDialog>(adaptee);
                Assert.Equal(new IDialog[] { dialog }, created);
                // The context is the adaptee's full type name, the icon is the product's, and the
                // content is an adapter wrapping the adaptee itself.
                Assert.Equal("System.Version", dialog.Context);
                Assert.Same(platform.Resolve<IProduct>().Icon, ((RecordingDialog)dialog).Icon);
                Assert.Same(adaptee, ((IAdapter)dialog.Content).Adapted);

                // Shown is static, so it is cleared to hold only the three messages below.
                RecordingDialog.Shown.Clear();
                dialogFactory.ShowErrorDialog("Error", "Failed.", "tests");
                dialogFactory.ShowWarningDialog("Warning", "Careful.", "tests");
                dialogFactory.ShowInformationDialog("Information", "Done.", "tests");
                Assert.Equal(new[] { "Error: Failed. (Error)", "Warning: Careful. (Warning)", "Information: Done. (Information)" },
                             RecordingDialog.Shown.Select(shown => string.Format("{0}: {1} ({2})", shown.Title, shown.MessageText, shown.Style)));
                // Each message dialog has been disposed after showing, has one button, and keeps
                // the context passed in.
                Assert.All(RecordingDialog.Shown, shown => Assert.True(shown.Disposed && shown.Buttons.Length == 1 && shown.Context == "tests"));
            }
        }
    }
}
