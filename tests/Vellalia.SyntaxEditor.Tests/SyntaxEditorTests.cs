/*
 * Drives SyntaxEditorControl inside a shown form on a UI thread. It uses the statically imported
 * WinFormsTest helpers RunOnUiThread, WhenOpen and Field, as they are used here. Commands run by
 * clicking tool strip and menu items named by their fields through Click. Modal message boxes,
 * file dialogs and other dialogs are answered by WhenOpen handlers, which are registered before
 * the action that opens the dialog and match the form by type or type name. Files live in a
 * per-test temporary folder. s_OfferedFilter keeps the filter that the last answered file dialog
 * showed. One test also changes the stored editor settings and writes them back afterwards.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using QWhale.Editor;
using QWhale.Syntax.Schemes;
using Vellalia.SyntaxEditor.Dialogs;
using Vellalia.SyntaxEditor.Settings;
using Xunit;
using static WinFormsTest;

namespace Vellalia.SyntaxEditor.Tests
{
    /// <summary>
    /// Vellalia.SyntaxEditor: the syntax editor control, the commands behind its tool strip and context menu, its dialogs
    /// and settings.
    /// </summary>
    public class SyntaxEditorTests : IDisposable
    {
        private const string Sample = "alpha\r\nbeta\r\ngamma beta\r\ndelta";

        /// <summary>
        /// A GUID-named folder per test instance keeps the files of different tests apart. Dispose
        /// removes it.
        /// </summary>
        private readonly string m_Folder = Path.Combine(Path.GetTempPath(), "SyntaxEditorTests." + Guid.NewGuid().ToString("N"));

        public SyntaxEditorTests()
        {
            Directory.CreateDirectory(m_Folder);
        }

        public void Dispose()
        {
            Directory.Delete(m_Folder, true);
        }

        /// <summary>
        /// Writes the text into the test's folder and returns the full path, ready for LoadFile.
        /// </summary>
        private string NewFile(string name, string text)
        {
            string path = Path.Combine(m_Folder, name);
            File.WriteAllText(path, text);
            return path;
        }

        /// <summary>The file types that the last answered file dialog offered.</summary>
        private static string s_OfferedFilter;

        /// <summary>
        /// Shows an editor in a form, runs the test on it and closes the form.
        /// </summary>
        private static void WithEditor(Action<SyntaxEditorControl> test)
        {
            // The form is shown before the test runs so the editor and its controls are on screen.
            // The using block disposes the form, and the editor with it, once the test returns.
            RunOnUiThread(() =>
            {
                using (var form = new Form())
                {
                    var editor = new SyntaxEditorControl { Dock = DockStyle.Fill };
                    form.Controls.Add(editor);
                    form.Show();
                    test(editor);
                }
            });
        }

        /// <summary>
        /// Clicks an enabled tool strip or context menu item, as the user does: the strip reports the
        /// click (Mono's PerformClick does so only for drop-down items).
        /// </summary>
        private static void Click(SyntaxEditorControl editor, string name)
        {
            ToolStripItem item = Field<ToolStripItem>(editor, name);
            Assert.True(item.Enabled, name + " is disabled");
            // Items that have an OwnerItem sit in a drop-down menu, and PerformClick works for
            // them. Any other item gets its click raised through the strip itself.
            if (item.OwnerItem != null)
            {
                item.PerformClick();
                return;
            }
            // OnItemClicked is protected, so it is called through reflection on the owning strip.
            // This makes the strip's ItemClicked handlers run as for a real click.
            typeof(ToolStrip).GetMethod("OnItemClicked", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(item.Owner, new object[] { new ToolStripItemClickedEventArgs(item) });
        }

        private static SyntaxEdit Edit(SyntaxEditorControl editor)
        {
            // The control keeps its inner SyntaxEdit in the field "syntaxEdit"; the print test
            // reaches the printing setup through it.
            return Field<SyntaxEdit>(editor, "syntaxEdit");
        }

        /// <summary>
        /// Answers the next message box, and returns its text once it was shown.
        /// </summary>
        private static Func<string> Answer(DialogResult answer)
        {
            // The captured text stays null until the box opens. The caller reads it through the
            // returned function only after the action that shows the box.
            string text = null;
            WhenOpen(form => form.GetType().Name == "MessageBoxForm", form =>
            {
                text = Field<string>(form, "msgbox_text");
                // Setting DialogResult on a modal form closes it, and the code that showed the box
                // receives this answer.
                form.DialogResult = answer;
            });
            return () => text;
        }

        /// <summary>
        /// Answers the next open or save file dialog with the path, as a user would type it.
        /// </summary>
        private static void AnswerFileDialog(string path)
        {
            // Only a dialog form whose owner is a FileDialog matches, so a print dialog is left
            // alone. The filter is recorded before the path is typed and the open or save button
            // is clicked.
            WhenOpen(form => form.GetType().Name == "DialogForm" && Field<CommonDialog>(form, "owner") is FileDialog, form =>
            {
                var fileDialog = Field<FileDialog>(form, "owner");
                s_OfferedFilter = fileDialog.Filter;
                Field<ComboBox>(fileDialog, "fileNameComboBox").Text = path;
                Field<Button>(fileDialog, "openSaveButton").PerformClick();
            });
        }

        [Fact]
        public void NewAsksToSaveChangesAndEmptiesTheEditor()
        {
            string path = NewFile("new.txt", Sample);
            WithEditor(editor =>
            {
                editor.LoadFile(path);
                editor.TextFunctions.Insert("x");
                Assert.True(editor.IsContentModified);

                // The answer is registered before the click because the message box is modal and
                // would otherwise block the click.
                Func<string> asked = Answer(DialogResult.No);
                Click(editor, "newToolStripButton");

                // Answering No discards the changes: the editor is emptied and has no file name,
                // and the file on disk keeps the original text.
                Assert.Equal("The content has been modified. Do you want to save the changes?", asked());
                Assert.Equal(string.Empty, editor.Text);
                Assert.Equal(string.Empty, editor.CurrentFileName);
                Assert.False(editor.IsContentModified);
                Assert.Equal(Sample, File.ReadAllText(path));
            });
        }

        [Fact]
        public void OpenOffersTheSettingsFileTypesAndLoadsTheChosenFile()
        {
            string path = NewFile("open.cs", Sample);
            WithEditor(editor =>
            {
                AnswerFileDialog(path);
                Click(editor, "openToolStripButton");

                // The offered types come from the editor settings, with "All Files" first.
                Assert.Equal("All Files|*.*|C# Files|*.cs|C++ Files|*.cpp|C Files|*.c|C Files|*.h|Text Files|*.txt", s_OfferedFilter);
                Assert.Equal(Sample, editor.Text);
                Assert.Equal(path, editor.CurrentFileName);
                Assert.Equal(4, editor.LinesCount);
                Assert.False(editor.IsContentModified);
                // The caret is put after the last character.
                Assert.Equal(new Point(5, 3), editor.CurrentPosition);
            });
        }

        [Fact]
        public void SaveWritesTheChangesToTheFileOnlyWhenModified()
        {
            string path = NewFile("save.txt", Sample);
            WithEditor(editor =>
            {
                editor.LoadFile(path);
                // Right after loading nothing has changed, so the Save command is disabled.
                Assert.False(editor.Commands.SaveCommand.Enabled);

                // MoveTo takes the column first and the line second, so this places the caret at
                // the start of "beta".
                editor.TextFunctions.MoveTo(0, 1);
                editor.TextFunctions.Insert("new ");
                Click(editor, "saveToolStripMenuItem");

                Assert.Equal("alpha\r\nnew beta\r\ngamma beta\r\ndelta", File.ReadAllText(path));
                Assert.False(editor.IsContentModified);
                // Saving clears the modified flag, which disables the Save item again.
                Assert.False(Field<ToolStripItem>(editor, "saveToolStripMenuItem").Enabled);
            });
        }

        [Fact]
        public void AFailedSaveLeavesTheContentModified()
        {
            WithEditor(editor =>
            {
                editor.TextFunctions.Insert("new ");
                Assert.True(editor.IsContentModified);

                // The folder "missing" does not exist. SaveFile reports this by returning false
                // and leaves the content modified, whereas an empty file name throws.
                Assert.False(editor.SaveFile(Path.Combine(m_Folder, "missing", "save.txt")));
                Assert.True(editor.IsContentModified);
            });
        }

        [Fact]
        public void SaveAsWritesToTheChosenFileAndTakesItsName()
        {
            // The space in the name shows that a typed path containing spaces reaches the dialog
            // intact.
            string path = Path.Combine(m_Folder, "saved as.txt");
            WithEditor(editor =>
            {
                editor.Text = Sample;
                AnswerFileDialog(path);
                Click(editor, "saveAsToolStripMenuItem");

                Assert.Equal(Sample, File.ReadAllText(path));
                Assert.Equal(path, editor.CurrentFileName);
            });
        }

        [Fact]
        public void PrintPrintsEveryLineOnAsManyPagesAsNeeded()
        {
            WithEditor(editor =>
            {
                editor.Text = string.Join("\r\n", Enumerable.Range(1, 200).Select(i => "line " + i));
                // The pages go to a preview instead of the printer.
                var printed = new PreviewPrintController();
                // The print document sits in the private field m_PrintDocument of the editor's
                // printing object. Replacing its controller captures the printed pages.
                Field<PrintDocument>(Edit(editor).Printing, "m_PrintDocument").PrintController = printed;
                // The print dialog is accepted through its AcceptButton, as pressing Enter would.
                WhenOpen(form => form.GetType().Name == "DialogForm" && Field<CommonDialog>(form, "owner") is PrintDialog,
                         form => ((Button)form.AcceptButton).PerformClick());
                Click(editor, "printToolStripButton");

                Assert.True(printed.GetPreviewPageInfo().Length > 1);
            });
        }

        [Fact]
        public void CutCopyAndPasteGoThroughTheClipboard()
        {
            WithEditor(editor =>
            {
                editor.Text = Sample;
                editor.TextFunctions.SelectText(new Point(0, 1), new Point(4, 1));
                Click(editor, "cutToolStripButton");
                Assert.Equal("beta", Clipboard.GetText());
                Assert.Equal("alpha\r\n\r\ngamma beta\r\ndelta", editor.Text);

                // The caret goes to the start of "delta", so the paste yields "betadelta".
                editor.TextFunctions.MoveTo(0, 3);
                Click(editor, "pasteToolStripMenuItem");
                Assert.Equal("alpha\r\n\r\ngamma beta\r\nbetadelta", editor.Text);

                editor.TextFunctions.SelectText(new Point(0, 0), new Point(5, 0));
                Click(editor, "copyToolStripMenuItem");
                Assert.Equal("alpha", Clipboard.GetText());
            });
        }

        [Fact]
        public void UndoAndRedoStepThroughTheEdits()
        {
            WithEditor(editor =>
            {
                editor.Text = Sample;
                // Undo is disabled straight after the Text is assigned, so assigning the text
                // leaves nothing to undo.
                Assert.False(Field<ToolStripItem>(editor, "undoStripButton").Enabled);
                editor.TextFunctions.RemoveLine(0);
                Assert.Equal("beta\r\ngamma beta\r\ndelta", editor.Text);

                Click(editor, "undoStripButton");
                Assert.Equal(Sample, editor.Text);
                Click(editor, "redoStripButton");
                Assert.Equal("beta\r\ngamma beta\r\ndelta", editor.Text);
            });
        }

        [Fact]
        public void FindSelectsEachMatchInTurnUntilNoneIsLeft()
        {
            WithEditor(editor =>
            {
                editor.Text = Sample;
                // Without options the search starts at the caret.
                editor.TextFunctions.MoveTo(0, 0);
                Click(editor, "findToolStripButton");
                // The find dialog is not modal, so it is picked up from the open forms after the
                // click returns.
                var dialog = Application.OpenForms.OfType<FindAndReplaceDialog>().Single();
                // Searching for "BETA" matches "beta", so the default search ignores case.
                Field<ComboBox>(dialog, "cboFind").Text = "BETA";
                Button findNext = Field<Button>(dialog, "btnFindNext");

                findNext.PerformClick();
                Assert.Equal(new Point(0, 1), editor.CurrentPosition);
                Assert.Equal("beta", editor.SelectedText);
                findNext.PerformClick();
                Assert.Equal(new Point(6, 2), editor.CurrentPosition);

                // A third search finds nothing; the message box is answered OK and the dialog is
                // hidden.
                Func<string> told = Answer(DialogResult.OK);
                findNext.PerformClick();
                Assert.Equal("No more occurrences were found.", told());
                Assert.False(dialog.Visible);
            });
        }

        [Fact]
        public void ReplaceAllReplacesEveryWholeWordMatch()
        {
            WithEditor(editor =>
            {
                editor.Text = "beta betamax\r\nBeta";
                Click(editor, "replaceToolStripButton");
                var dialog = Application.OpenForms.OfType<FindAndReplaceDialog>().Single();
                Field<ComboBox>(dialog, "cboFind").Text = "beta";
                Field<ComboBox>(dialog, "cboReplaceWith").Text = "gamma";
                // With whole words only, "betamax" keeps its "beta", while "Beta" is still
                // replaced because case is ignored.
                Field<CheckBox>(dialog, "chkWholeWordsOnly").Checked = true;

                // Replace All shows a message box that has to be answered, but its text is not
                // checked.
                Answer(DialogResult.OK);
                Field<Button>(dialog, "btnReplaceAll").PerformClick();

                Assert.Equal("gamma betamax\r\ngamma", editor.Text);
            });
        }

        [Fact]
        public void ReplaceWithARegularExpressionReplacesTheSelectedMatch()
        {
            WithEditor(editor =>
            {
                editor.Text = "a1 b2";
                editor.TextFunctions.MoveTo(0, 0);
                Click(editor, "replaceToolStripButton");
                var dialog = Application.OpenForms.OfType<FindAndReplaceDialog>().Single();
                Field<ComboBox>(dialog, "cboFind").Text = @"\d";
                Field<ComboBox>(dialog, "cboReplaceWith").Text = "#";
                Field<CheckBox>(dialog, "chkUseRegularExpressions").Checked = true;
                Button replace = Field<Button>(dialog, "btnReplace");

                // The first click selects the first match, the second replaces it.
                replace.PerformClick();
                replace.PerformClick();
                // The replace dialog is not modal, so it is closed by hand.
                dialog.Close();

                // Only the first digit is replaced; "b2" is left as it was.
                Assert.Equal("a# b2", editor.Text);
            });
        }

        [Fact]
        public void GotoLineMovesTheCaretToTheStartOfTheEnteredLine()
        {
            WithEditor(editor =>
            {
                // The entered number is one-based, so "2" means line index 1. The caret lands at
                // column 2, after the two leading spaces of "  two".
                editor.Text = "one\r\n  two\r\nthree";
                WhenOpen(form => form is GotoLineDialog, form =>
                {
                    // The label shows the valid range, 1 to the line count, which here is 3.
                    Assert.Equal("Line number (1 - 3)", Field<Label>(form, "lblLineNumber").Text);
                    Field<TextBox>(form, "txtLineNumber").Text = "2";
                    Field<Button>(form, "btnOk").PerformClick();
                });
                Click(editor, "gotoLineToolStripMenuItem");

                Assert.Equal(new Point(2, 1), editor.CurrentPosition);
            });
        }

        [Fact]
        public void GotoLineRefusesWhatIsNotANumberAndStaysPut()
        {
            WithEditor(editor =>
            {
                editor.Text = "one\r\ntwo\r\nthree";
                Func<string> told = null;
                WhenOpen(form => form is GotoLineDialog, form =>
                {
                    // The error box opens from inside the Go To Line dialog, so its answer has to
                    // be registered from within this handler.
                    told = Answer(DialogResult.OK);
                    Field<TextBox>(form, "txtLineNumber").Text = "two";
                    Field<Button>(form, "btnOk").PerformClick();
                });

                // Executing the command directly returns false when no line was accepted.
                Assert.False(editor.Commands.GotoLineCommand.Execute());
                Assert.Equal("Please enter a valid line number.", told());
                Assert.Equal(new Point(5, 2), editor.CurrentPosition);
            });
        }

        [Fact]
        public void AReadOnlyEditorAndASaveWithoutFileNameAreRefused()
        {
            WithEditor(editor =>
            {
                editor.Text = Sample;
                var events = new System.Collections.Generic.List<string>();
                editor.SavingFile += (sender, e) => events.Add("saving");
                editor.SavedFile += (sender, e) => events.Add("saved");
                // An empty file name throws FileNotFoundException. SavingFile is raised before the
                // throw, but SavedFile is not.
                Assert.Throws<FileNotFoundException>(() => editor.SaveFile(string.Empty));
                Assert.Equal(new[] { "saving" }, events);

                // In read-only mode both assigning Text and inserting throw
                // System.Data.ReadOnlyException, and the Paste command is disabled.
                editor.TextFunctions.ReadOnly = true;
                Assert.Throws<System.Data.ReadOnlyException>(() => editor.Text = "other");
                Assert.Throws<System.Data.ReadOnlyException>(() => editor.TextFunctions.Insert("other"));
                Assert.False(editor.Commands.PasteCommand.Enabled);
                Assert.Equal(Sample, editor.Text);
            });
        }

        [Fact]
        public void FileFiltersMakeTheDialogFilterString()
        {
            // The second filter is given as "txt" and comes out as "*.txt", while "*.cs" is kept
            // as it is.
            var filters = new FileExtensionFilterCollection { new FileExtensionFilter("C# Files", "*.cs"), new FileExtensionFilter("Text Files", "txt") };

            Assert.Equal("C# Files|*.cs|Text Files|*.txt", filters.ToString());
        }

        [Fact]
        public void BookmarksAreToggledVisitedInTurnAndCleared()
        {
            WithEditor(editor =>
            {
                editor.Text = Sample;
                editor.TextFunctions.MoveTo(0, 1);
                Click(editor, "toggleBookmarkToolStripMenuItem");
                editor.TextFunctions.MoveTo(0, 3);
                Click(editor, "toggleBookmarkToolStripMenuItem");
                editor.TextFunctions.MoveTo(0, 0);

                Click(editor, "nextBookmarkToolStripMenuItem");
                Assert.Equal(1, editor.CurrentLineNumber);
                Click(editor, "nextBookmarkToolStripMenuItem");
                Assert.Equal(3, editor.CurrentLineNumber);
                Click(editor, "previousBookmarkToolStripMenuItem");
                Assert.Equal(1, editor.CurrentLineNumber);

                Click(editor, "toggleBookmarkToolStripMenuItem");
                Assert.False(editor.Bookmarks.HasLineBookmark(1));
                Assert.Single(editor.Bookmarks.Items);
                Click(editor, "clearBookmarksToolStripMenuItem");
                Assert.False(editor.Bookmarks.HasLineBookmark(3));
                Assert.Empty(editor.Bookmarks.Items);
            });
        }

        [Fact]
        public void ABookmarkBelowADeletedLineMovesUpWithItsLine()
        {
            WithEditor(editor =>
            {
                editor.Text = Sample;
                editor.Bookmarks.SetBookmark(3);
                editor.TextFunctions.SelectText(new Point(0, 0), new Point(0, 1));
                Click(editor, "cutToolStripButton");

                Assert.True(editor.Bookmarks.ClearBookmarkByLine(2));
                Assert.Empty(editor.Bookmarks.Items);
            });
        }

        [Fact]
        public void TypingInsideALineReportsNoLineCountChangeAndKeepsTheBookmarksBelow()
        {
            WithEditor(editor =>
            {
                editor.Text = Sample;
                editor.Bookmarks.SetBookmark(3);
                int changes = 0;
                editor.LinesCountChanged += (sender, e) => changes++;

                editor.TextFunctions.MoveTo(2, 1);
                // The "x" goes inside "beta" at column 2, so the line count stays at 4.
                editor.TextFunctions.Insert("x");

                Assert.Equal(0, changes);
                Assert.True(editor.Bookmarks.HasLineBookmark(3));
            });
        }

        [Fact]
        public void InsertedLinesEndWithoutALineBreak()
        {
            WithEditor(editor =>
            {
                // The text holds four line breaks and comes back exactly as given, with no line
                // break added at the end.
                editor.TextFunctions.Insert("a\r\nb\r\nc\r\nd\r\ne");

                Assert.Equal("a\r\nb\r\nc\r\nd\r\ne", editor.Text);
            });
        }

        [Fact]
        public void RefreshReloadsTheFileOnceTheLossOfChangesIsConfirmed()
        {
            string path = NewFile("refresh.txt", Sample);
            WithEditor(editor =>
            {
                editor.LoadFile(path);
                editor.TextFunctions.Insert("changed");

                // Answering No keeps the unsaved edit; the next refresh, answered Yes, reloads the
                // file and clears the modified flag.
                Answer(DialogResult.No);
                Click(editor, "refreshStripButton");
                Assert.EndsWith("changed", editor.Text);

                Answer(DialogResult.Yes);
                Click(editor, "refreshStripButton");
                Assert.Equal(Sample, editor.Text);
                Assert.False(editor.IsContentModified);
            });
        }

        [Fact]
        public void SettingsDialogSavesTheSettingsThatTheEditorThenUses()
        {
            // A new ControlSettings holds the stored values. These are noted so they can be
            // written back after the dialog has saved changed ones.
            var stored = new ControlSettings();
            bool showLineNumbers = stored.ShowLineNumbers;
            string defaultFileExtension = stored.DefaultFileExtension;
            WithEditor(editor =>
            {
                Assert.Equal(showLineNumbers, editor.EditorSettings.ShowLineNumbers);
                WhenOpen(form => form is SettingsDialog, form =>
                {
                    // The property grid edits a ControlSettings object, and changes made to it are
                    // what OK saves.
                    var settings = (ControlSettings)Field<PropertyGrid>(form, "propertyGrid1").SelectedObject;
                    settings.ShowLineNumbers = !showLineNumbers;
                    // DefaultFileExtension takes a filter-style pair of description and pattern.
                    settings.DefaultFileExtension = "Text Files|*.txt";
                    Field<Button>(form, "btnOk").PerformClick();
                });
                Click(editor, "showSettingsToolStripButton");

                Assert.Equal(!showLineNumbers, editor.EditorSettings.ShowLineNumbers);
                Assert.Equal("Text Files|*.txt", editor.EditorSettings.DefaultFileExtension);
            });
            // The stored settings are put back as they were.
            stored.ShowLineNumbers = showLineNumbers;
            stored.DefaultFileExtension = defaultFileExtension;
            stored.Save();
        }

        [Fact]
        public void ExportWritesTheTextAsHtml()
        {
            string path = Path.Combine(m_Folder, "export.html");
            WithEditor(editor =>
            {
                editor.Text = "if (a < b && c)";
                AnswerFileDialog(path);
                // The export button is found by its text on the tool strip, not by a field name.
                editor.ToolStripBar.Items.OfType<ToolStripButton>().Single(item => item.Text == "Export to HTML").PerformClick();

                // The text is escaped for HTML, with < as &lt; and & as &amp;, and wrapped in a
                // pre element.
                Assert.Contains("<pre>if (a &lt; b &amp;&amp; c)</pre>", File.ReadAllText(path));
            });
        }

        [Fact]
        public void TheSyntaxLanguageIsChosenFromTheParsersLanguages()
        {
            WithEditor(editor =>
            {
                WhenOpen(form => form is SelectSyntaxLanguageDialog, form =>
                {
                    Field<ListView>(form, "lstAvailableSyntaxLanguages").Items.Cast<ListViewItem>().Single(item => item.Text == "Cs").Selected = true;
                    Field<Button>(form, "btnOk").PerformClick();
                });
                // The type editor is fetched through the property's descriptor, the same way a
                // property grid would fetch it.
                PropertyDescriptor property = TypeDescriptor.GetProperties(editor)["SyntaxLanguage"];
                var languageEditor = (System.Drawing.Design.UITypeEditor)property.GetEditor(typeof(System.Drawing.Design.UITypeEditor));
                // The same context serves both as the type descriptor context and as the service
                // provider, and the starting value is "XML". The dialog handler above picks "Cs",
                // which EditValue returns.
                object chosen = languageEditor.EditValue(new EditorContext(editor), new EditorContext(editor), "XML");
                Assert.Equal("Cs", chosen);

                property.SetValue(editor, chosen);
                Assert.Equal(Languages.Cs, Field<LanguageParser>(editor, "languageParser").Language);
                // A language name the parser does not know throws FormatException.
                Assert.Throws<FormatException>(() => editor.SyntaxLanguage = "Cobol");
            });
        }

        /// <summary>
        /// What the property grid hands a type editor: the edited object and the editor service.
        /// </summary>
        private class EditorContext : ITypeDescriptorContext, IServiceProvider, System.Windows.Forms.Design.IWindowsFormsEditorService
        {
            public EditorContext(object instance)
            {
                Instance = instance;
            }

            public object Instance { get; }
            public IContainer Container => null;
            public PropertyDescriptor PropertyDescriptor => null;
            public void OnComponentChanged() { }
            public bool OnComponentChanging() => true;
            /// <summary>
            /// Only the Windows Forms editor service is provided, and it is this object. Its
            /// ShowDialog lets the type editor open its dialog, and every other service request
            /// gets null.
            /// </summary>
            public object GetService(Type serviceType) => serviceType == typeof(System.Windows.Forms.Design.IWindowsFormsEditorService) ? this : null;
            public void CloseDropDown() { }
            public void DropDownControl(Control control) { }
            /// <summary>
            /// The dialog is shown modally, and the WhenOpen handler registered by the test answers
            /// it.
            /// </summary>
            public DialogResult ShowDialog(Form dialog) => dialog.ShowDialog();
        }
    }
}
