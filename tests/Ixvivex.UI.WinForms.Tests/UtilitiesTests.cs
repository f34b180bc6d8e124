/*
 * Runs WinForms utility controls on a UI thread and reaches their private controls through Field
 * with the field's name. The exception dialog is shown for a nested exception and a log4net
 * logger, and the report it saves is read back from disk. The print-bitmap dialog prints a red
 * bitmap to a preview controller, and pixels of the resulting page are checked.
 * ExtendingBindingList is filtered with string expressions and sorted through IBindingList. The
 * list tests share CreateList, a fixed set of four items, and Names, which reads the item names in
 * the list's current order.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Ixvivex.UI.Dialogs;
using Ixvivex.UI.WinForms.Dialogs;
using Ixvivex.UI.WinForms.Utilities.DataBinding;
using Ixvivex.UI.WinForms.Utilities.DialogControls;
using log4net;
using log4net.Appender;
using log4net.Layout;
using Xunit;
using static WinFormsTest;

namespace Ixvivex.UI.WinForms.Tests
{
    /// <summary>
    /// Ixvivex.UI.WinForms.Utilities: the crash report, the print-bitmap dialog and the filtering binding list.
    /// </summary>
    public class UtilitiesTests
    {
        /// <summary>
        /// The filters below compare State values only for equality; a greater-than on State is
        /// refused.
        /// </summary>
        public enum State { New, Open, Closed }

        public class Item
        {
            public Item(string name, State state, double capacity)
            {
                Name = name;
                State = state;
                Capacity = capacity;
            }

            public string Name { get; set; }
            public State State { get; set; }
            public double Capacity { get; set; }
            /// <summary>
            /// Nullable, so a filter can test it against 'NULL'; among CreateList's items only pine
            /// has a value.
            /// </summary>
            public DateTime? EndDate { get; set; }
        }

        /// <summary>
        /// Returns a new list on each call, so a filter set in one test never reaches another. Its
        /// order, vale, oak, pine, elm, is what the assertions expect once the filter is removed.
        /// </summary>
        private static ExtendingBindingList<Item> CreateList()
        {
            return new ExtendingBindingList<Item>
                       {
                           new Item("vale", State.Open, 3),
                           new Item("oak", State.Open, 5),
                           new Item("pine", State.New, 1) { EndDate = new DateTime(2020, 1, 1) },
                           new Item("elm", State.Closed, 2.5)
                       };
        }

        /// <summary>
        /// Enumerates the list, which yields only the matching items while a filter is set, as the
        /// assertions rely on.
        /// </summary>
        private static string[] Names(ExtendingBindingList<Item> list)
        {
            return list.Select(item => item.Name).ToArray();
        }

        [Fact]
        public void ExceptionDialogShowsTheErrorAndSavesTheReportWithTheLogFile()
        {
            // Unique temp names, so runs do not collide over files.
            string logFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".log");
            string report = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
            // A separate repository keeps this logger and appender apart from any other log4net
            // configuration in the process.
            var repository = LogManager.CreateRepository(Guid.NewGuid().ToString());
            // A message-only layout, so the logged line appears in the file exactly as written.
            var appender = new FileAppender { File = logFile, Layout = new PatternLayout("%message%newline") };
            // log4net opens the file only when ActivateOptions is called, after File and Layout
            // are set.
            appender.ActivateOptions();
            log4net.Config.BasicConfigurator.Configure(repository, appender);
            ILog log = LogManager.GetLogger(repository.Name, "crash");
            // Logged before the dialog is created, so the log file already holds this line when
            // the report is saved.
            log.Error("Disk check failed before the crash");

            RunOnUiThread(() =>
            {
                var error = new InvalidOperationException("Outer failure", new IOException("Disk is full"));
                // The logger is passed in so the report can include its file, as the last
                // assertion checks.
                using (var dialog = new ExceptionDialog("Test App", "support@vendor.example", error, () => true, new[] { log }))
                {
                    dialog.CloseApplication = false;
                    dialog.Show();
                    Assert.StartsWith("Test App ", Field<Label>(dialog, "lblHasProblem").Text);
                    Assert.Equal("support@vendor.example", Field<LinkLabel>(dialog, "linkSupportMailAddress").Links.Cast<LinkLabel.Link>().Last().LinkData);
                    var text = Field<TextBox>(dialog, "txtError").Text;
                    Assert.Contains("System.InvalidOperationException", text);
                    // The inner exception's message appears too, not only the outer exception's
                    // message.
                    Assert.Contains("Exception message: Disk is full", text);

                    // The save dialog is answered with the report's path, as a user would type it.
                    WhenOpen(form => form.GetType().Name == "DialogForm", form =>
                    {
                        var fileDialog = Field<FileDialog>(form, "owner");
                        Field<ComboBox>(fileDialog, "fileNameComboBox").Text = report;
                        // Putting the full path in the file-name box and pressing the save button
                        // makes the dialog accept that path.
                        Field<Button>(fileDialog, "openSaveButton").PerformClick();
                    });
                    Field<Button>(dialog, "btnSaveReport").PerformClick();
                    Field<Button>(dialog, "btnContinue").PerformClick();
                    Assert.False(dialog.Visible);
                }
            });
            // Releases the log file once the dialog has saved its report.
            appender.Close();

            string saved = File.ReadAllText(report);
            Assert.Contains("Error Report for ", saved);
            Assert.Contains("Exception message: Disk is full", saved);
            // The logged line is present, so the report took in the text of the log file.
            Assert.Contains("Disk check failed before the crash", saved);
        }

        [Fact]
        public void PrintBitmapDialogPrintsTheBitmapWithinTheMarginsBelowTheHeader()
        {
            RunOnUiThread(() =>
            {
                // A 40 by 30 pixel bitmap filled with red, so any red on the printed page comes
                // from it.
                using (var bitmap = new Bitmap(40, 30))
                {
                    using (Graphics graphics = Graphics.FromImage(bitmap))
                    {
                        graphics.Clear(Color.Red);
                    }
                    var content = new PrintBitmapDialog(bitmap);
                    // With AutomaticCloseOnButtonClick off, the test can still click Cancel after
                    // OK.
                    using (var dialog = new Dialog { AutomaticCloseOnButtonClick = false })
                    {
                        dialog.Buttons = new[] { ButtonType.OK, ButtonType.Cancel };
                        dialog.Content = content;
                        dialog.Show();

                        // Margins are given in millimetres and printed in hundredths of an inch.
                        Field<NumericUpDown>(content, "m_NumericUpDownMarginsLeft").Value = 20;
                        // A left margin of 20 mm is 20 / 25.4 × 100 ≈ 78.7 hundredths of an inch,
                        // and a top margin of 30 mm ≈ 118.1. These round to the 79, 118 on which
                        // the pixel checks below rely.
                        Field<NumericUpDown>(content, "m_NumericUpDownMarginsTop").Value = 30;
                        Field<RichTextBox>(content, "m_RichTextBoxAddHeader").Text = "Net";
                        // Applies the header text before anything is printed.
                        Field<Button>(content, "m_ButtonHeaderFooterUpdate").PerformClick();
                        // A PreviewPrintController renders pages to images instead of a printer,
                        // so the page can be inspected.
                        var printed = new PreviewPrintController();
                        Field<PrintDocument>(content, "m_PrintDocument").PrintController = printed;
                        // OK prints through m_PrintDocument, which now renders to the preview
                        // controller.
                        dialog.GetButtonFromType(ButtonType.OK).PerformClick();

                        // Single holds because the small bitmap fits on one page.
                        var page = (Bitmap)printed.GetPreviewPageInfo().Single().Image;
                        // The page is laid out in hundredths of an inch: the bitmap starts at 79, 118; the header ends above it.
                        Assert.Equal(Color.Red.ToArgb(), page.GetPixel(84, 123).ToArgb());
                        // Five units left of the bitmap's edge (74 < 79) is not red, so the left
                        // margin is kept.
                        Assert.NotEqual(Color.Red.ToArgb(), page.GetPixel(74, 123).ToArgb());
                        // Five units above the bitmap's top (113 < 118) is not red either.
                        Assert.NotEqual(Color.Red.ToArgb(), page.GetPixel(84, 113).ToArgb());
                        // Rows 78 to 117 lie above the bitmap. A pixel there with a red channel
                        // below 100 is taken as header text, and the red bitmap, whose R is 255,
                        // never counts.
                        Assert.True(Enumerable.Range(0, page.Width).Any(x => Enumerable.Range(78, 40).Any(y => page.GetPixel(x, y).R < 100)), "no header");

                        dialog.GetButtonFromType(ButtonType.Cancel).PerformClick();
                        Assert.False(dialog.Visible);
                    }
                }
            });
        }

        [Fact]
        public void PrintBitmapDialogRebuildsThePreviewAfterTheFitZoom()
        {
            RunOnUiThread(() =>
            {
                using (var bitmap = new Bitmap(40, 30))
                using (var content = new PrintBitmapDialog(bitmap))
                {
                    var zoom = Field<ComboBox>(content, "m_ComboBoxPreviewZoom");
                    // The zoom is changed twice before the margin change, so the rebuild is
                    // checked after a zoom setting has taken effect.
                    zoom.SelectedIndex = 4;
                    zoom.SelectedIndex = 9;
                    // Kept to compare with the preview control present after the margin change.
                    var preview = Field<PrintPreviewControl>(content, "m_PrintPreviewControl");
                    Field<NumericUpDown>(content, "m_NumericUpDownMarginsLeft").Value = 20;

                    // The margin change swaps in a new preview; the old one is gone.
                    Assert.NotSame(preview, Field<PrintPreviewControl>(content, "m_PrintPreviewControl"));
                    // Exactly one preview in the group box: the replaced control was removed
                    // rather than left beside the new one.
                    Assert.Single(Field<GroupBox>(content, "groupBoxPreview").Controls.OfType<PrintPreviewControl>());
                }
            });
        }

        [Fact]
        public void BindingListFiltersByTheParsedConditionsAndSorts()
        {
            var list = CreateList();

            // The connector after a parenthesised group joins it to the next condition.
            list.Filter = "(Name='oak' OR Name='pine') AND State='Open'";
            // Only oak is both named in the group and Open; pine is New, and vale fails the name
            // test.
            Assert.Equal(new[] { "oak" }, Names(list));

            // Conditions are joined from the right: Name!='vale' AND (State='Open' OR State='New').
            list.Filter = "Name!='vale' AND State='Open' OR State='New'";
            // Tracing the rule: oak is not vale and is Open; pine is not vale and is New; vale
            // fails the first condition; elm is Closed.
            Assert.Equal(new[] { "oak", "pine" }, Names(list));
            list.Add(new Item("ash", State.New, 4));
            list.Add(new Item("fir", State.Closed, 4));
            // New items are filtered as they arrive: ash is New and shows, while fir is Closed and
            // stays hidden.
            Assert.Equal(new[] { "oak", "pine", "ash" }, Names(list));

            ((IBindingList)list).ApplySort(TypeDescriptor.GetProperties(typeof(Item))["Capacity"], ListSortDirection.Descending);
            // Descending by capacity among the visible items: oak 5, ash 4, pine 1.
            Assert.Equal(new[] { "oak", "ash", "pine" }, Names(list));

            list.RemoveFilter();
            // Insertion order returns, so the capacity sort is not kept. Fir, hidden when it was
            // added, is back.
            Assert.Equal(new[] { "vale", "oak", "pine", "elm", "ash", "fir" }, Names(list));
        }

        [Fact]
        public void RemovingTheFilterShowsEveryItemWithItsReplacements()
        {
            // A filter set on an empty list is removed by an empty filter.
            var list = new ExtendingBindingList<Item>();
            // On an empty list the filter has nothing to hide.
            list.Filter = "State='Open'";
            list.Filter = null;
            // Added after the filter was cleared, elm shows even though it is Closed and would
            // fail the earlier filter.
            list.Add(new Item("elm", State.Closed, 2.5));
            Assert.Equal(new[] { "elm" }, Names(list));
            // Reapplying with no filter set still shows elm.
            list.RefreshFilter();
            Assert.Equal(new[] { "elm" }, Names(list));

            list = CreateList();
            list.Filter = "State='Open'";
            // The filtered view is vale, oak, so index 1 is oak; after RemoveFilter, ash stands
            // where oak stood in the full list.
            list[1] = new Item("ash", State.Open, 4);
            list.RemoveFilter();
            Assert.Equal(new[] { "vale", "ash", "pine", "elm" }, Names(list));
        }

        [Fact]
        public void FilterValuesAreReadAsNumbersNullOrEnumAndBadFiltersAreRefused()
        {
            // Saved so the finally block can restore it for later tests on this thread.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // German culture uses a comma as its decimal separator, which the '2.5' filter below
            // exercises.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var list = CreateList();

                // A refused first filter leaves the list unfiltered too.
                Assert.Throws<ArgumentException>(() => list.Filter = "Size = '2'");
                Assert.Equal(4, list.Count);

                // '2.5' is read with the culture's decimal separator, as 2,5.
                list.Filter = "Capacity >= '2.5'";
                // vale (3), oak (5) and elm (2.5) reach the limit; pine (1) does not.
                Assert.Equal(new[] { "vale", "oak", "elm" }, Names(list));
                // 'NULL' matches a missing EndDate, which excludes pine, and State != 'Closed'
                // excludes elm, leaving vale and oak.
                list.Filter = "EndDate = 'NULL' AND State != 'Closed'";
                Assert.Equal(new[] { "vale", "oak" }, Names(list));

                // A refused filter leaves the list unfiltered.
                Assert.Throws<NotSupportedException>(() => list.Filter = "State > 'New'");
                // All four items again, although the previous filter had shown only two.
                Assert.Equal(4, list.Count);
                // A string with no comparison is refused with ArgumentException, unlike the
                // unsupported operator above, which is refused with NotSupportedException.
                Assert.Throws<ArgumentException>(() => list.Filter = "no condition here");
                Assert.Equal(4, list.Count);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
