/*
 * Hands out the editor's command objects, each one built on first access and then reused for the
 * life of this object. Every property follows the same pattern: check its field for null,
 * construct the command, store it and return it. All commands receive the same editor reference.
 * New, Open, Save and SaveAs also receive the file extension settings given to the constructor.
 * Find and Replace share a command type and differ only in the dialog mode they pass.
 */
using System;
using Vellalia.SyntaxEditor.Commands;

namespace Vellalia.SyntaxEditor
{
	internal class CommandsList : ICommandsList
	{
		/// <summary>
		/// The editor that every command is created with; all commands receive this same reference.
		/// </summary>
		private ISyntaxEditor m_SyntaxEditor;
		private CutCommand m_CutCommand;
		private ClearAllBookmarksCommand m_ClearAllBookmarksCommand;
		private CopyCommand m_CopyCommand;
		private FindReplaceCommand m_FindCommand;
		private FindReplaceCommand m_ReplaceCommand;
		private GotoLineCommand m_GotoLineCommand;
		private GotoNextBookmarkCommand m_GotoNextBookmarkCommand;
		private NewCommand m_NewCommand;
		private OpenCommand m_OpenCommand;
		private PasteCommand m_PasteCommand;
		private PrintCommand m_PrintCommand;
		private RedoCommand m_RedoCommand;
		private RefreshCommand m_RefreshCommand;
		private SaveAsCommand m_SaveAsCommand;
		private SaveCommand m_SaveCommand;
		private ToggleBookmarkCommand m_ToggleBookmarkCommand;
		private UndoCommand m_UndoCommand;
		private GotoPreviousBookmarkCommand m_GotoPreviousBookmarkCommand;
		private ShowSettingsDialogCommand m_ShowSettingsDialogCommand;
		/// <summary>
		/// Only the New, Open, SaveAs and Save commands are given these settings; the other
		/// commands are built from the editor alone.
		/// </summary>
		private ISyntaxEditorFileExtensionSettings m_FileExtensionSettings;

		/// <summary>
		/// No command is built here; each field stays null until its property is first read.
		/// </summary>
		public CommandsList(ISyntaxEditor syntaxEditor, ISyntaxEditorFileExtensionSettings fileExtensionSettings)
		{
			m_FileExtensionSettings = fileExtensionSettings;
			m_SyntaxEditor = syntaxEditor;
		}

		/// <summary>
		/// Browsable(false) keeps the command properties out of the property grid, so the designer
		/// neither shows them nor lets them be edited.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public CutCommand CutCommand
		{
			get 
			{ 
				// The first read constructs the command, and later reads return that same
				// instance, so any state a command keeps carries over between uses.
				if (m_CutCommand == null)
				{ 
					m_CutCommand = new CutCommand(m_SyntaxEditor);
				}
				return m_CutCommand;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public ClearAllBookmarksCommand ClearAllBookmarksCommand
		{
			get
			{
				if (m_ClearAllBookmarksCommand == null)
				{
					// Like the other commands, clearing all bookmarks is built only from the
					// editor.
					m_ClearAllBookmarksCommand = new ClearAllBookmarksCommand(m_SyntaxEditor);
				}
				return m_ClearAllBookmarksCommand;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public CopyCommand CopyCommand 
		{ 
			get
			{
				if (m_CopyCommand == null)
				{
					m_CopyCommand = new CopyCommand(m_SyntaxEditor);
				}
				return m_CopyCommand;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public FindReplaceCommand FindCommand
		{
			get
			{
				if (m_FindCommand == null)
				{
					// Find and Replace are separate cached FindReplaceCommand instances; only the
					// dialog mode passed here tells them apart.
					m_FindCommand = new FindReplaceCommand(m_SyntaxEditor, Vellalia.SyntaxEditor.Dialogs.FindReplace.Find);
				}
				return m_FindCommand;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public FindReplaceCommand ReplaceCommand
		{
			get
			{
				if (m_ReplaceCommand == null)
				{
					// The Replace mode is passed here, so this instance differs from the one
					// FindCommand returns.
					m_ReplaceCommand = new FindReplaceCommand(m_SyntaxEditor, Vellalia.SyntaxEditor.Dialogs.FindReplace.Replace);
				}
				return m_ReplaceCommand;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public GotoLineCommand GotoLineCommand
		{
			get
			{
				if (m_GotoLineCommand == null)
				{
					m_GotoLineCommand = new GotoLineCommand(m_SyntaxEditor);
				}
				return m_GotoLineCommand;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public GotoNextBookmarkCommand GotoNextBookmarkCommand 
		{ 
			get
			{
				if (m_GotoNextBookmarkCommand == null)
				{
					// The next-bookmark and previous-bookmark commands are separate objects, each
					// created from the same editor.
					m_GotoNextBookmarkCommand = new GotoNextBookmarkCommand(m_SyntaxEditor);
				}
				return m_GotoNextBookmarkCommand;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public NewCommand NewCommand 
		{
			get
			{
				if (m_NewCommand == null)
				{
					// The file extension settings are passed through unchanged and shared by all
					// four file commands.
					m_NewCommand = new NewCommand(m_SyntaxEditor, m_FileExtensionSettings);
				}
				return m_NewCommand;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public OpenCommand OpenCommand 
		{ 
			get
			{
				if (m_OpenCommand == null)
				{
					m_OpenCommand = new OpenCommand(m_SyntaxEditor, m_FileExtensionSettings);
				}
				return m_OpenCommand;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public PasteCommand PasteCommand 
		{
			get 
			{
				if (m_PasteCommand == null)
				{
					m_PasteCommand = new PasteCommand(m_SyntaxEditor);
				}
				return m_PasteCommand;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public PrintCommand PrintCommand 
		{
			get
			{
				if (m_PrintCommand == null)
				{
					m_PrintCommand = new PrintCommand(m_SyntaxEditor);
				}
				return m_PrintCommand;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public RedoCommand RedoCommand 
		{
			get
			{
				if (m_RedoCommand == null)
				{ 
					m_RedoCommand = new RedoCommand(m_SyntaxEditor);
				}
				return m_RedoCommand;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public RefreshCommand RefreshCommand 
		{
			get
			{
				if (m_RefreshCommand == null)
				{ 
					m_RefreshCommand = new RefreshCommand(m_SyntaxEditor);
				}
				return m_RefreshCommand;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public SaveAsCommand SaveAsCommand 
		{ 
			get { 
				if (m_SaveAsCommand == null)
				{ 
					// SaveAs and Save are separate instances, although both receive the same
					// editor and the same settings.
					m_SaveAsCommand = new SaveAsCommand(m_SyntaxEditor, m_FileExtensionSettings);
				}
				return m_SaveAsCommand;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public SaveCommand SaveCommand 
		{
			get
			{
				if (m_SaveCommand == null)
				{ 
					m_SaveCommand = new SaveCommand(m_SyntaxEditor, m_FileExtensionSettings);
				}
				return m_SaveCommand;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public ToggleBookmarkCommand ToggleBookmarkCommand
		{
			get
			{
				if (m_ToggleBookmarkCommand == null)
				{
					// Toggling a bookmark is built from the editor alone, without the file
					// extension settings.
					m_ToggleBookmarkCommand = new ToggleBookmarkCommand(m_SyntaxEditor);
				}
				return m_ToggleBookmarkCommand;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public UndoCommand UndoCommand 
		{
			get
			{
				if (m_UndoCommand == null)
				{ 
					m_UndoCommand = new UndoCommand(m_SyntaxEditor);
				}
				return m_UndoCommand;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public GotoPreviousBookmarkCommand GotoPreviousBookmarkCommand
		{
			get
			{
				if (m_GotoPreviousBookmarkCommand == null)
				{
					// Built lazily like GotoNextBookmarkCommand, but held as an independent cached
					// instance.
					m_GotoPreviousBookmarkCommand = new GotoPreviousBookmarkCommand(m_SyntaxEditor);
				}
				return m_GotoPreviousBookmarkCommand;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public ShowSettingsDialogCommand ShowSettingsDialogCommand
		{
			get 
			{
				if (m_ShowSettingsDialogCommand == null)
				{
					// The settings dialog command is created from the editor alone and is cached
					// like every other command.
					m_ShowSettingsDialogCommand = new ShowSettingsDialogCommand(m_SyntaxEditor);
				}
				return m_ShowSettingsDialogCommand;
			}
		}
	}
}
