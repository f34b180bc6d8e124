/*
 * Opens workbench dialogs through the dialog factory inside TestWorkbench.Run and closes each with
 * CloseNextForm, which returns a string for the form it closed, or null when none appeared. The
 * first test only checks that every listed id shows a form. The others click the dialog's okButton
 * in CloseNextForm's callback and check the result of ShowModal or the count of ButtonClicked
 * events.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Ixvivex.Core.Runtime;
using Ixvivex.UI.Dialogs;
using Xunit;

namespace Ixvivex.UI.Workbench.Tests
{
    [Collection(WorkbenchCollection.Name)]
    public class DialogTests
    {
        [Fact]
        public void TheWorkbenchDialogsShowAndClose()
        {
            // Each id is joined to the common dialog prefix, and every dialog is created with the
            // "tests" context.
            string[] ids =
            {
                "messageDialog", "detailedMessageDialog", "internetLinkDialog", "messageBoxDialog", "textInputDialog",
                "listSelectionDialog", "checkedListSelectionDialog", "doubleListDialog", "openFileDialog", "saveFileDialog",
                "selectDirectoryDialog", "colorDialog", "fontDialog"
            };
            var shown = new Dictionary<string, string>();
            TestWorkbench.Run(window =>
                              {
                                  IDialogFactory dialogs = TestWorkbench.Get<IDialogFactory>();
                                  foreach (string id in ids)
                                  {
                                      IDialog dialog = dialogs.CreateDialog<IDialog>("ixvivex.ui.workbench.internal.dialogs." + id, "tests");
                                      // Keyed by id, so a failure message names the dialog that
                                      // did not show.
                                      shown[id] = TestWorkbench.CloseNextForm(() => dialog.ShowModal(window));
                                  }
                              });

            Assert.All(ids, id => Assert.True(shown[id] != null, id + " did not show."));
        }

        [Fact]
        public void OkEndsTheMessageBoxWithOk()
        {
            // Starts at Cancel, so an unset result fails the assert.
            DecisionRequestResult result = DecisionRequestResult.Cancel;
            TestWorkbench.Run(window =>
                              {
                                  IMessageBoxDialog dialog = TestWorkbench.Get<IDialogFactory>().CreateDialog<IMessageBoxDialog>("ixvivex.ui.workbench.internal.dialogs.messageBoxDialog", "tests");
                                  // Cancel is the other result given to CloseNextForm, so an Ok
                                  // result can only come from the button click in the callback.
                                  TestWorkbench.CloseNextForm(() => result = dialog.ShowModal(window), DialogResult.Cancel,
                                                              form => ((Button)form.Controls.Find("okButton", true).Single()).PerformClick());
                              });

            Assert.Equal(DecisionRequestResult.Ok, result);
        }

        [Fact]
        public void ADialogShownAgainReportsAButtonClickOnce()
        {
            int clicks = 0;
            TestWorkbench.Run(window =>
                              {
                                  var dialog = TestWorkbench.Get<IDialogFactory>().CreateDialog<IConfigurableDialog>("ixvivex.ui.workbench.internal.dialogs.dialog", "tests");
                                  // OK is the only button.
                                  dialog.Buttons = new[] { ButtonType.OK };
                                  dialog.ButtonClicked += (sender, e) => clicks++;
                                  // The first showing is closed without a click, so it must not
                                  // raise ButtonClicked.
                                  TestWorkbench.CloseNextForm(() => dialog.ShowModal(window));
                                  // The second showing clicks OK once; a click counted twice, or
                                  // an event from the first showing, would push the count above 1.
                                  TestWorkbench.CloseNextForm(() => dialog.ShowModal(window), DialogResult.Cancel,
                                                              form => form.Controls.Find("okButton", true).OfType<Button>().Single().PerformClick());
                              });

            Assert.Equal(1, clicks);
        }
    }
}
