/*
 * Checks on the shared UI thread that a dialog whose buttons do not close it closes when Close is
 * given a result, and that it keeps that result.
 */
using Ixvivex.Core.Runtime;
using Ixvivex.UI.Dialogs;
using Ixvivex.UI.WinForms.Dialogs;
using Xunit;
using static WinFormsTest;

namespace Ixvivex.UI.WinForms.Tests
{
    /// <summary>
    /// Ixvivex.UI.WinForms: the dialog.
    /// </summary>
    public class DialogTests
    {
        [Fact]
        public void CloseWithAResultClosesADialogThatButtonsDoNotClose()
        {
            bool visible = true;
            DecisionRequestResult result = DecisionRequestResult.None;
            RunOnUiThread(() =>
            {
                using (var dialog = new Dialog { AutomaticCloseOnButtonClick = false })
                {
                    dialog.Buttons = new[] { ButtonType.OK, ButtonType.Cancel };
                    dialog.Show();
                    dialog.Close(DecisionRequestResult.Ok);
                    // Visible and the result are read inside the using block, before the dialog is
                    // disposed, and are asserted off the UI thread.
                    visible = dialog.Visible;
                    result = dialog.DecisionRequestResult;
                }
            });

            Assert.False(visible);
            Assert.Equal(DecisionRequestResult.Ok, result);
        }
    }
}
