/*
 * Tests that drive the live link dialogs and the feedback message boxes for links to .xlsx
 * workbooks written with OfficeOpenXml. Each test instance gets its own temporary folder, and the
 * workbook in it is rewritten between steps so that updates read new values. The UI work runs
 * inside RunOnUiThread. Modal boxes are answered by WhenOpen, a timer that polls the open forms,
 * because the service call that shows them blocks until they close. Controls are reached through
 * their private fields by reflection, so renaming a field in a view breaks the test that reads it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DecisionRequestResult = Ixvivex.Core.Runtime.DecisionRequestResult;
using Ixvivex.UI.Dialogs;
using Ixvivex.UI.WinForms.Dialogs;
using OfficeOpenXml;
using Vellalia.Core.Logging;
using Vellalia.LiveLinks.Advanced;
using Vellalia.LiveLinks.Windows.Forms.Views;
using Vellalia.LiveLinks.Xls;
using Xunit;
using static SharedUiThread;

namespace Vellalia.LiveLinks.Windows.Forms.Tests
{
    /// <summary>
    /// The live link dialogs and feedback boxes over links to .xlsx files, through the service with
    /// the WinForms configuration. Excel is not available here, so the files are read directly.
    /// </summary>
    public class LiveLinkDialogTests : IDisposable
    {
        /// <summary>
        /// A fresh GUID subfolder keeps parallel or leftover runs from sharing a workbook.
        /// </summary>
        private readonly string m_Folder = Path.Combine(Path.GetTempPath(), "LiveLinkDialogTests", Guid.NewGuid().ToString("N"));

        public LiveLinkDialogTests()
        {
            Directory.CreateDirectory(m_Folder);
        }

        public void Dispose()
        {
            // Recursive delete removes the workbook written by the test together with the folder.
            Directory.Delete(m_Folder, true);
        }

        #region Helpers

        /// <summary>
        /// Runs the action on the first visible form of type TForm with the caption once it is open
        /// (e.g. a modal box).
        /// </summary>
        private static void WhenOpen<TForm>(string caption, Action<TForm> action) where TForm : Form
        {
            // A WinForms timer ticks through the message loop of the thread that started it. It
            // therefore still fires while a modal box started later on that thread is pumping
            // messages. It polls every 50 ms until a matching form appears.
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // Only a visible form whose caption matches exactly counts; a hidden or
                // differently titled form of the same type is skipped.
                var form = Application.OpenForms.OfType<TForm>().FirstOrDefault(f => f.Visible && f.Text == caption);
                if (form == null)
                    return;
                // The timer is stopped before the action so the action runs only once, even if the
                // form stays open across later ticks.
                timer.Stop();
                action(form);
            };
            timer.Start();
        }

        private static T Field<T>(object owner, string name)
        {
            // Looks up a non-public instance field declared on the owner's runtime type. A missing
            // name makes GetField return null, and GetValue then throws NullReferenceException.
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        private class NoHandleProvider : IHandleProvider
        {
            public event EventHandler HandleCreated;
            public event EventHandler HandleDestroyed;

            /// <summary>
            /// Always reports no window handle.
            /// </summary>
            public bool TryGetLastHandle(out IntPtr handle)
            {
                handle = IntPtr.Zero;
                return false;
            }
        }

        private class Target : ILiveLinkTarget
        {
            public Target(string description)
            {
                Description = description;
            }

            public string Description { get; }
            public ILiveLink Link { get; set; }
            public event EventHandler<LiveLinkTargetChangedEventArgs> Changed;
            public bool Linked => Link != null;

            /// <summary>
            /// Every value is accepted, so validation never blocks an update in these tests.
            /// </summary>
            public bool ValidateValue(object value, out string validationError)
            {
                validationError = null;
                return true;
            }
        }

        /// <summary>
        /// Sheet "Data" with B2 = price and B3 = quantity.
        /// </summary>
        private string WriteWorkbook(double price, double quantity)
        {
            string filename = Path.Combine(m_Folder, "Prices.xlsx");
            // The file is deleted first because ExcelPackage would otherwise load the existing
            // workbook, and adding a second "Data" sheet would fail; the path stays the same so
            // existing links read the new values.
            File.Delete(filename);
            using (var package = new ExcelPackage(new FileInfo(filename)))
            {
                ExcelWorksheet sheet = package.Workbook.Worksheets.Add("Data");
                sheet.Cells["B2"].Value = price;
                sheet.Cells["B3"].Value = quantity;
                package.Save();
            }
            return filename;
        }

        private static LiveLinkService CreateService()
        {
            // Callers dispose the returned service with using.
            return new LiveLinkService(new DefaultLiveLinkServiceWinFormsConfiguration(new NoHandleProvider()), new NullLog());
        }

        private static ILiveLink CreateLink(ILiveLinkService service, XlsSource source, LiveLinkUpdateMethod updateMethod, string targetDescription)
        {
            ILiveLink link = service.CreateFromSource(source, updateMethod, null);
            // Link is set before AddTarget, so the target already reports itself as Linked when it
            // is added.
            var target = new Target(targetDescription) { Link = link };
            link.AddTarget(target);
            return link;
        }

        /// <summary>
        /// Background validation and the dialogs' own updates without progress and result boxes.
        /// </summary>
        private static LiveLinksOperationConfiguration Silent()
        {
            return new LiveLinksOperationConfiguration { ShowOperationFeedback = false };
        }

        /// <summary>
        /// The dialog as the live link editor builds it around a view; the test configures the view
        /// and then shows the dialog without blocking.
        /// </summary>
        private static Dialog CreateDialog(IDialogAware view, string title)
        {
            // The dialog is only built here; callers configure the view and then show the dialog.
            var dialog = new Dialog();
            dialog.Buttons = new[] { ButtonType.OK, ButtonType.Cancel };
            dialog.Content = view;
            dialog.Title = title;
            return dialog;
        }

        /// <summary>
        /// Reads a link to B2, changes the workbook, and opens Manage Live Links through the
        /// service over a host window, as the host does; there Update and then the given dialog
        /// button are clicked, each focused first as a click would. Gives the dialog's result and
        /// the value the link is left with.
        /// </summary>
        private (bool, object) UpdateInManageLiveLinks(string dialogButton)
        {
            // The first workbook gives 12.5 in B2, and the first update reads that value into the
            // link. The workbook is then rewritten with 14, so the value on disk differs from the
            // link's value.
            string workbook = WriteWorkbook(12.5, 3);
            using (LiveLinkService service = CreateService())
            {
                ILiveLink[] links = { CreateLink(service, new XlsSource(workbook, "Data", "B2"), LiveLinkUpdateMethod.Automatic, "Price of steel") };
                service.CreateUpdater().Update(links, Silent());
                WriteWorkbook(14, 5);
                bool result = false;
                RunOnUiThread(() =>
                {
                    using (var host = new Form())
                    {
                        host.Show();
                        // The handler must be scheduled before Edit, because Edit does not return
                        // until the dialog closes. The Update button belongs to the view, reached
                        // through dialog.Content, while OK or Cancel belongs to the dialog itself.
                        WhenOpen<Dialog>("Manage Live Links", dialog =>
                        {
                            foreach (Button button in new[] { Field<Button>(dialog.Content, "btnUpdate"), Field<Button>(dialog, dialogButton) })
                            {
                                button.Select();
                                button.PerformClick();
                            }
                        });
                        // The result is captured in the closure because it is produced inside the
                        // UI-thread delegate.
                        result = service.Edit(links, Silent());
                    }
                });
                // The link's value is read after the dialog has closed, so it shows what OK kept
                // or Cancel restored.
                return (result, links[0].Value);
            }
        }

        #endregion

        [Fact]
        public void ManageLiveLinksDialogListsTheLinksOfTheSourceAndUpdatesThem()
        {
            string workbook = WriteWorkbook(12.5, 3);
            using (LiveLinkService service = CreateService())
            {
                ILiveLink price = CreateLink(service, new XlsSource(workbook, "Data", "B2"), LiveLinkUpdateMethod.Automatic, "Price of steel");
                // Quantity is Manual while price is Automatic, yet the Update button below
                // refreshes both.
                ILiveLink quantity = CreateLink(service, new XlsSource(workbook, "Data", "B3"), LiveLinkUpdateMethod.Manual, "Quantity of steel");
                RunOnUiThread(() =>
                {
                    var view = new EditLiveLinksView();
                    using (Dialog dialog = CreateDialog(view, "Manage Live Links"))
                    {
                        view.Configure(new NullLog(), service, new[] { price, quantity }, Silent());
                        ((INonModalDialog)dialog).Show();
                        // Both links point into the same workbook, so the source list holds that
                        // file once.
                        Assert.Equal(new object[] { workbook }, Field<ComboBox>(view, "cbxSource").Items.Cast<object>());
                        Assert.Equal("2 Live Links selected.", Field<Label>(view, "lblLiveLinksCount").Text);
                        var grid = Field<DataGridView>(view, "UsageDataGridView");
                        // The rows appear in the order of the links passed to Configure.
                        Assert.Equal(new[] { "Price of steel", "Quantity of steel" }, grid.Rows.Cast<DataGridViewRow>().Select(x => ((RenderedLink)x.DataBoundItem).TargetsDisplayText));

                        WriteWorkbook(14, 5);
                        // The click runs synchronously, so the new values 14 and 5 are already on
                        // the links when the assertions run.
                        Field<Button>(view, "btnUpdate").PerformClick();

                        Assert.Equal(14.0, price.Value);
                        Assert.Equal(5.0, quantity.Value);
                        Assert.Equal(14.0.ToString(CultureInfo.CurrentCulture), ((RenderedLink)grid.Rows[0].DataBoundItem).Value);

                        // After the update, an edited reference is read again ("validate after edit" is on).
                        Assert.True(Field<CheckBox>(view, "checkBoxValidateAfterEdit").Checked);
                        ((RenderedLink)grid.Rows[0].DataBoundItem).ValueUrl = "Data!B3";
                        // Pointing the price row at Data!B3 rereads the rewritten workbook, so the
                        // price link takes quantity's value 5.0.
                        Assert.Equal(5.0, price.Value);

                        Field<Button>(dialog, "cancelButton").PerformClick();
                        Assert.False(dialog.Visible);
                        // Cancel both hides the dialog and records Cancel as its decision.
                        Assert.Equal(DecisionRequestResult.Cancel, dialog.DecisionRequestResult);
                    }
                });
            }
        }

        [Fact]
        public void ManageLiveLinksKeepsTheUpdatedValueOnOk()
        {
            // OK returns true and keeps the value 14 read by Update.
            Assert.Equal((true, (object)14.0), UpdateInManageLiveLinks("okButton"));
        }

        [Fact]
        public void ManageLiveLinksRevertsTheUpdatedValueOnCancel()
        {
            // Cancel returns false and rolls the link back from 14 to the 12.5 it held before the
            // dialog.
            Assert.Equal((false, (object)12.5), UpdateInManageLiveLinks("cancelButton"));
        }

        [Fact]
        public void LinkPropertiesDialogShowsTheLinkAndRevertsTheUpdateMethodOnCancel()
        {
            string workbook = WriteWorkbook(12.5, 3);
            using (LiveLinkService service = CreateService())
            {
                ILiveLink link = CreateLink(service, new XlsSource(workbook, "Data", "B2"), LiveLinkUpdateMethod.Automatic, "Price of steel");
                RunOnUiThread(() =>
                {
                    var view = new EditLiveLinkView();
                    using (Dialog dialog = CreateDialog(view, "Live Link Properties"))
                    {
                        view.Configure(new NullLog(), service, link, Silent());
                        ((INonModalDialog)dialog).Show();
                        Assert.Equal(workbook, Field<Label>(view, "lblSource").Text);
                        // The reference is shown as sheet!cell.
                        Assert.Equal("Data!B2", Field<Label>(view, "lblReference").Text);
                        Assert.Equal(12.5.ToString(CultureInfo.CurrentCulture), Field<Label>(view, "lblValue").Text);
                        Assert.True(Field<RadioButton>(view, "rbAutomatic").Checked);

                        Field<RadioButton>(view, "rbManual").Checked = true;
                        // Checking the radio button changes the link at once, before any dialog
                        // button is pressed.
                        Assert.Equal(LiveLinkUpdateMethod.Manual, link.UpdateMethod);

                        Field<Button>(dialog, "cancelButton").PerformClick();
                        Assert.False(dialog.Visible);
                        // Cancel restores the update method the link had when the dialog opened.
                        Assert.Equal(LiveLinkUpdateMethod.Automatic, link.UpdateMethod);
                    }
                });
            }
        }

        [Fact]
        public void SelectPasteTargetDialogReturnsThePickedTarget()
        {
            string workbook = WriteWorkbook(12.5, 3);
            using (LiveLinkService service = CreateService())
            {
                ILiveLink link = CreateLink(service, new XlsSource(workbook, "Data", "B2"), LiveLinkUpdateMethod.Automatic, "Price of steel");
                // The first target is the link's own; the second is unlinked, so picking it is a
                // real choice.
                var targets = new ILiveLinkTarget[] { link.Targets.Single(), new Target("Price of iron") };
                RunOnUiThread(() =>
                {
                    var view = new SelectTargetForLiveLinkView();
                    using (Dialog dialog = CreateDialog(view, "Select Target for Live Link"))
                    {
                        view.Configure(targets);
                        ((INonModalDialog)dialog).Show();
                        Field<ListBox>(view, "targetsListBox").SelectedIndex = 1;
                        // Selecting row 1 in the list box alone sets SelectedTarget.
                        Assert.Same(targets[1], view.SelectedTarget);

                        Field<Button>(dialog, "okButton").PerformClick();
                        Assert.False(dialog.Visible);
                        Assert.Equal(DecisionRequestResult.OK, dialog.DecisionRequestResult);
                    }
                });
            }
        }

        [Fact]
        public void ChangeSourceOfAnInternetFileTakesTheFileEnteredInTheUrlDialog()
        {
            string workbook = WriteWorkbook(12.5, 3);
            using (LiveLinkService service = CreateService())
            {
                // The source is a web address that is never fetched; the dialog only shows it and
                // replaces it.
                var original = new XlsSource("https://files.example/Prices.xlsx", "Data", "B2");
                LiveLinkSource changed = null;
                bool edited = false;
                RunOnUiThread(() =>
                {
                    // The answer is scheduled before EditResource blocks, and the handler first
                    // checks that the view shows the original address.
                    WhenOpen<SimpleEditLiveLinkResourceView>("Edit Live Link Source", view =>
                    {
                        Assert.Equal("https://files.example/Prices.xlsx", view.Source);
                        view.Source = workbook;
                        Field<Button>(view, "btnOk").PerformClick();
                    });
                    edited = service.EditResource(Messages.ChangeResourceOperation(), Silent(), original, out changed);
                });
                Assert.True(edited);
                // The new source keeps sheet and cell and only swaps the file, compared here by
                // XlsSource equality.
                Assert.Equal(new XlsSource(workbook, "Data", "B2"), changed);
            }
        }

        [Fact]
        public void ChangeSourceOfARelativeFileNameOpensTheFileDialog()
        {
            using (LiveLinkService service = CreateService())
            {
                var original = new XlsSource("Prices.xlsx", "Data", "B2");
                string title = Messages.ChangeResourceOperation();
                bool shown = false;
                // The value starts as true so the final assertion proves EditResource itself
                // returned false.
                bool edited = true;
                RunOnUiThread(() =>
                {
                    // Any form with this caption matches, so the file dialog is found by its title
                    // alone.
                    WhenOpen<Form>(title, fileDialog =>
                    {
                        shown = true;
                        // Setting DialogResult on a modal form closes it, which cancels the edit.
                        fileDialog.DialogResult = DialogResult.Cancel;
                    });
                    edited = service.EditResource(title, Silent(), original, out _);
                });
                Assert.True(shown);
                Assert.False(edited);
            }
        }

        [Fact]
        public void FeedbackAsksHowToGoOnAfterAFailedLinkAndThenShowsTheError()
        {
            string workbook = WriteWorkbook(12.5, 3);
            using (LiveLinkService service = CreateService())
            {
                // The sheet "Nowhere" does not exist in the workbook, so this link fails on
                // update.
                ILiveLink missing = CreateLink(service, new XlsSource(workbook, "Nowhere", "A1"), LiveLinkUpdateMethod.Automatic, "Price of gold");
                ILiveLink price = CreateLink(service, new XlsSource(workbook, "Data", "B2"), LiveLinkUpdateMethod.Automatic, "Price of steel");
                string operation = Messages.UpdateLiveLinksOperation();
                var boxes = new List<string>();
                ILiveLinkOperationResult result = null;
                RunOnUiThread(() =>
                {
                    WhenOpen<Form>(operation, question =>
                    {
                        boxes.Add("question");
                        // Ignore answers the question box so the update goes on with the next
                        // link; the box is closed explicitly after the answer.
                        question.DialogResult = DialogResult.Ignore;
                        question.Close();
                        // The error box watcher starts only after the question is answered, so the
                        // recorded order proves question then error.
                        WhenOpen<Form>(operation, error =>
                        {
                            boxes.Add("error");
                            error.DialogResult = DialogResult.OK;
                            error.Close();
                        });
                    });
                    // The default configuration keeps operation feedback on, which is what makes
                    // these boxes appear.
                    result = service.CreateUpdater().Update(new[] { missing, price }, new LiveLinksOperationConfiguration());
                });
                Assert.Equal(new[] { "question", "error" }, boxes);
                Assert.False(result.Succeeded);
                Assert.Null(missing.Value);
                // After Ignore the second link is still read as 12.5, while the overall result
                // fails and the missing link stays null.
                Assert.Equal(12.5, price.Value);
            }
        }
    }
}
