/*
 * Provides one command object per editor action and is reached through ISyntaxEditor.Commands.
 * Every property carries Browsable(false), which keeps it out of the designer's property grid.
 */
using System.ComponentModel;
using Vellalia.SyntaxEditor.Commands;

namespace Vellalia.SyntaxEditor
{
    public interface ICommandsList
    {
        #region Public Properties

        [Browsable(false)]
        CutCommand CutCommand { get; }

        [Browsable(false)]
        ClearAllBookmarksCommand ClearAllBookmarksCommand { get; }

        [Browsable(false)]
        CopyCommand CopyCommand { get; }

        /// <summary>
        /// FindCommand and ReplaceCommand share the type FindReplaceCommand. Each
        /// FindReplaceCommand instance keeps its own search history, so the two share history only
        /// if they return the same object.
        /// </summary>
        [Browsable(false)]
        FindReplaceCommand FindCommand { get; }

        [Browsable(false)]
        FindReplaceCommand ReplaceCommand { get; }

        [Browsable(false)]
        GotoLineCommand GotoLineCommand { get; }

        [Browsable(false)]
        GotoNextBookmarkCommand GotoNextBookmarkCommand { get; }

        [Browsable(false)]
        GotoPreviousBookmarkCommand GotoPreviousBookmarkCommand { get; }

        [Browsable(false)]
        NewCommand NewCommand { get; }

        [Browsable(false)]
        OpenCommand OpenCommand { get; }

        [Browsable(false)]
        PasteCommand PasteCommand { get; }

        [Browsable(false)]
        PrintCommand PrintCommand { get; }

        [Browsable(false)]
        RedoCommand RedoCommand { get; }

        [Browsable(false)]
        RefreshCommand RefreshCommand { get; }

        [Browsable(false)]
        SaveAsCommand SaveAsCommand { get; }

        [Browsable(false)]
        SaveCommand SaveCommand { get; }

        [Browsable(false)]
        ToggleBookmarkCommand ToggleBookmarkCommand { get; }

        [Browsable(false)]
        UndoCommand UndoCommand { get; }

        [Browsable(false)]
        ShowSettingsDialogCommand ShowSettingsDialogCommand { get; }

        #endregion Public Properties
    }
}
