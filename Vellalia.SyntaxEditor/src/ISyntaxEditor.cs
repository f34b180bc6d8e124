/*
 * The editor surface that the commands work against. It exposes text, selection, caret line, line
 * count, file load, save and print, bookmarks, settings and TextFunctions, plus change events.
 * Commands read IsContentModified and CurrentFileName to decide on save prompts and save targets.
 */
using Vellalia.SyntaxEditor.Commands;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Vellalia.SyntaxEditor
{
    public interface ISyntaxEditor
    {
        #region Public Properties

        [Browsable(false)]
        IBookmarks Bookmarks { get; }

        [Browsable(false)]
        IEditorSettings EditorSettings { get; }

        [Browsable(false)]
        ICommandsList Commands { get; }

        [Browsable(false)]
        ITextFunctions TextFunctions { get; }

        [Browsable(false)]
        string SelectedText { get; }

        [Bindable(true)]
        string Text { get; set; }

        #endregion Public Properties

        #region Public Methods

        #region File Methods

        /// <summary>
        /// Returns success; OpenCommand and RefreshCommand return this result to their callers.
        /// </summary>
        bool LoadFile(string fileName);

        #endregion File Methods

        #region Print Methods

        bool Print();

        #endregion Print Methods

        #region File Methods

        /// <summary>
        /// SaveCommand and SaveAsCommand return this result directly.
        /// </summary>
        bool SaveFile(string fileName);

        #endregion File Methods

        #region ToolBar Methods

        void AddItem2ToolBar(ToolStripItem item);
        #endregion ToolBar Methods
        #endregion Public Methods

        #region Events


        /// <summary>
        /// Compared directly with IBookmark.LineNumber and passed to the IBookmarks methods, so
        /// both use the same line numbering.
        /// </summary>
        int CurrentLineNumber { get; }

        /// <summary>
        /// Indicates the number of lines of the instance of this type
        /// </summary>
        [Browsable(false)]
        int LinesCount { get; }

        /// <summary>
        /// Indicates the current position for the editing focus point
        /// </summary>
        [Browsable(false)]
        Point CurrentPosition { get; }

        event EventHandler<EventArgs> SavingFile;

        event EventHandler<EventArgs> SavedFile;

        event EventHandler<LinesCountChangedEventArgs> LinesCountChanged;

        /// <summary>
        /// Null or empty means there is no file yet. SaveCommand then asks for a name, and
        /// RefreshCommand is disabled.
        /// </summary>
        string CurrentFileName { get; }

        event EventHandler<FileNameChangedEventArgs> FileNameChanged;

        /// <summary>
        /// Gates SaveCommand and the save prompts in NewCommand, OpenCommand and RefreshCommand.
        /// </summary>
        [Browsable(false)]
        bool IsContentModified { get; }

        event EventHandler<IsContentModifiedChangedEventArgs> IsContentModifiedChanged;

        [Browsable(false)]
        Collection<string> AvailableSyntaxLanguages { get; }

        string SyntaxLanguage { get; set; }
        ToolStrip ToolStripBar { get; }
        bool SureNotReadOnly();

        #endregion Events
    }
}
