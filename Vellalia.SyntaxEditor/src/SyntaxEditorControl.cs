#region
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Drawing.Printing;
using System.Windows.Forms;
using Vellalia.SyntaxEditor;
using Vellalia.SyntaxEditor.Commands;
using Vellalia.SyntaxEditor.Properties;
using QWhale.Editor;
using QWhale.Syntax.Schemes;
using Keys = System.Windows.Forms.Keys;
#endregion


namespace Vellalia.SyntaxEditor
{
	/// <summary>
	/// Implements a SyntaxEditControl, that derives from the <see cref="UserControl" />.
	/// </summary>
	public partial class SyntaxEditorControl : UserControl, ISyntaxEditor, ISyntaxEditorFileExtensionSettings
	{
		/// <summary>
		/// Collects the commands, which are associated with the <see cref="ToolStripItem"/>s.
		/// </summary>
		private readonly Dictionary<ToolStripItem, SyntaxEditorCommandBase> m_CommandsByToolStripItem =
			new Dictionary<ToolStripItem, SyntaxEditorCommandBase>();

		/// <summary>
		/// Holds the old lines count.
		/// </summary>
		private int oldLinesCount;

		/// <summary>
		/// The file watcher, that listens to changes in the file.
		/// </summary>
		private FileSystemWatcher m_FileWatcher;

		/// <summary>
		/// The last write time of the file.
		/// </summary>
		private DateTime lastWriteTime;

		/// <summary>
		/// The name of the current file.
		/// </summary>
		private string m_CurrentFileName;

		/// <summary>
		/// Indicates whether the content was modified.
		/// </summary>
		private bool m_IsContentModified;

		/// <summary>
		/// The syntax language.
		/// </summary>
		private string m_SyntaxLanguage;

		/// <summary>
		/// The bookmarks.
		/// </summary>
		private IBookmarks m_Bookmarks;

		/// <summary>
		/// The editor settings.
		/// </summary>
		private IEditorSettings m_EditorSettings;

		/// <summary>
		/// The list of commands.
		/// </summary>
		private ICommandsList m_Commands;

		/// <summary>
		/// The text functions.
		/// </summary>
		private ITextFunctions m_TextFunctions;

		/// <summary>
		/// The file extension.
		/// </summary>
		private string m_FileExtension;

		/// <summary>
		/// The filter for the open and save file dialog.
		/// </summary>
		private FileExtensionFilterCollection m_Filter;

		/// <summary>
		/// Indicates whether the syntax editor should create an own tool strip bar.
		/// </summary>
		private bool m_ShowToolStrip = true;

		/// <summary>
		/// Initializes a new instance of the <see cref="SyntaxEditorControl"/> class.
		/// </summary>
		public SyntaxEditorControl()
		{
			// The order is fixed. InitializeComponent creates syntaxEdit and every tool strip
			// item, and the next steps read them. EditorSettings is created on first use around
			// syntaxEdit. RefreshCommandExecuters needs the map that InitializeCommands fills.
			InitializeComponent();

			InitializeSyntaxEditControl();

			EditorSettings.Initialize();

			InitializeCommands();

			RefreshCommandExecuters();
			
			AddExport2HtmlFunction();

			//Attach the LinesCount changed event.
			syntaxEdit.SourceStateChanged += (syntaxEdit_SourceStateChanged);
		}

		/// <summary>
		/// Handles the state changed of the source, it raises the <see cref="LinesCountChanged"/> Event.
		/// </summary>
		/// <param name="sender">
		/// The source of the event.
		/// </param>
		/// <param name="e">
		/// The instance containing the event data.
		/// </param>
		private void syntaxEdit_SourceStateChanged(object sender, NotifyEventArgs e)
		{
			//text was modified, fire new Event.
			if ((e.State & NotifyEventStates.ContentChanged) == NotifyEventStates.ContentChanged)
			{
				// FirstChanged becomes the line number carried by the event.
				OnLinesCountChanged(e.FirstChanged);
			}
		}
        

		/// <summary>
		/// Fires a new LinesCountChangeEvent
		/// </summary>
		protected virtual void OnLinesCountChanged(int lineNumber)
		{
		     // Any content change reaches here, not only added or removed lines; an edit that
		     // leaves the line count unchanged is not reported. oldLinesCount starts at 0 and
		     // LinesCount is 0 for empty text, so clearing a 5-line text gives 5 > 0 and RemovedLine.
		     LinesCountChangedType type;

		     if (oldLinesCount == LinesCount)
		     {
		         return;
		     }

		     //check if it is a new Line, or the line is removed.
		     if (oldLinesCount > LinesCount)
		     {
		         type = LinesCountChangedType.RemovedLine;
		     }
		     else
		     {
		         type = LinesCountChangedType.NewLine;
		     }

		     //Fire new LinesCountChangedEvent.
		     FireLinesCountChanged(lineNumber,type);

		     //update the oldLinesCount member
		     oldLinesCount = LinesCount;
		}


		/// <summary>
		/// An example how you can add the built-in Export2Html function
		/// to a button.
		/// </summary>
		private void AddExport2HtmlFunction()
		{
			// The button is not put into m_CommandsByToolStripItem. toolStrip_ItemClicked ignores
			// it and RefreshCommandExecuters never changes its Enabled state, so only its Click
			// handler acts.
			ToolStripButton exportButton = CreateNewExportButton();

			AddItem2ToolBar(exportButton);
		}

		/// <summary>
		/// Creates a new <see cref="ToolStripButton"/> for export, and add a click event handler.
		/// </summary>
		private ToolStripButton CreateNewExportButton()
		{
			// Only the image is shown, so the text resource serves as the tooltip.
			var exportButton = new ToolStripButton(Resources.Export2Html, Resources.Export2HtmlImage) { DisplayStyle = ToolStripItemDisplayStyle.Image };
             
            exportButton.Click += exportBtn_Click;
            
			return exportButton;
		}

		/// <summary>
		/// Handles the <see cref="ToolStripButton"/>'s Exports 2 HTML Click event. It open a save file dialog, the the user is able
		/// to select a destination file, which is then passed to a <see cref="SaveFile"/> method with a special export
		/// format, which saves the current editor content as a html-file.
		/// </summary>
		void exportBtn_Click(object sender, EventArgs e)
		{
			//Create a SaveFileDialog with the specific filter.
			SaveFileDialog saveFile = new SaveFileDialog();
			saveFile.Filter = MessageBoxResources.ExportHtmlFilter;
            
			//Save file
			if (saveFile.ShowDialog() == DialogResult.OK)
			{
				//Calls the save file with a special format, what leads to the expected behavior.
				syntaxEdit.SaveFile(saveFile.FileName, ExportFormat.Html);
			}
		}

		/// <summary>
		/// Initializes the syntax edit control.
		/// </summary>
		protected virtual void InitializeSyntaxEditControl()
		{
			syntaxEdit.LineStyles.AddLineStyle("breakpoint", Color.White, Color.Red, Color.Black, -1, LineStyleOptions.TextContent);
            

			// Remove outdated key bindings.
			syntaxEdit.KeyList.Remove(Keys.Y | Keys.Control);
			// Redo
			syntaxEdit.KeyList.Add(
				Keys.Y | Keys.Control,
				() => Commands.RedoCommand.Execute());
			// Each built-in binding is removed before its replacement is added. The shortcut then
			// runs the same command object as the toolbar and menu items. The lambda reads
			// Commands when the key is pressed, and the lazy property returns the same instance
			// each time.
			syntaxEdit.KeyList.Remove(Keys.Z | Keys.Control);
			// Undo
			syntaxEdit.KeyList.Add(
				Keys.Z | Keys.Control,
				() => Commands.UndoCommand.Execute());
			syntaxEdit.KeyList.Remove(Keys.X | Keys.Control);
			// Cut
			syntaxEdit.KeyList.Add(
				Keys.X | Keys.Control,
				() => Commands.CutCommand.Execute());
			syntaxEdit.KeyList.Remove(Keys.C | Keys.Control);
			// Copy
			syntaxEdit.KeyList.Add(
				Keys.C | Keys.Control,
				() => Commands.CopyCommand.Execute());
			syntaxEdit.KeyList.Remove(Keys.V | Keys.Control);
			// Paste
			syntaxEdit.KeyList.Add(
				Keys.V | Keys.Control,
				() => Commands.PasteCommand.Execute());
			syntaxEdit.KeyList.Remove(Keys.F | Keys.Control);
			// Find
			syntaxEdit.KeyList.Add(
				Keys.F | Keys.Control,
				() => Commands.FindCommand.Execute());
			syntaxEdit.KeyList.Remove(Keys.H | Keys.Control);
			// Replace
			syntaxEdit.KeyList.Add(
				Keys.H | Keys.Control,
				() => Commands.ReplaceCommand.Execute());

			
			syntaxEdit.KeyList.Add(
				Keys.S | Keys.Control,
                () => Commands.SaveCommand.Execute());

			syntaxEdit.KeyList.Add(
				Keys.O | Keys.Control,
				() => Commands.OpenCommand.Execute());
			syntaxEdit.KeyList.Add(
				Keys.N | Keys.Control,
				() => Commands.NewCommand.Execute());

				// Goto line
			syntaxEdit.KeyList.Add(
				Keys.G | Keys.Control,
                () => Commands.GotoLineCommand.Execute());
		}

		/// <summary>
		/// Initializes the commands, the <see cref="ToolStripItem" /> command mapping.
		/// </summary>
		private void InitializeCommands()
		{
			// Dictionary.Add throws on a duplicate key, so each item may be mapped once. One
			// command may back several items, such as a button and its context menu twin.
			m_CommandsByToolStripItem.Add(cutToolStripButton, this.Commands.CutCommand);
			m_CommandsByToolStripItem.Add(cutToolStripMenuItem, this.Commands.CutCommand);

			m_CommandsByToolStripItem.Add(copyToolStripButton, this.Commands.CopyCommand);
			m_CommandsByToolStripItem.Add(copyToolStripMenuItem, this.Commands.CopyCommand);

			m_CommandsByToolStripItem.Add(pasteToolStripButton, this.Commands.PasteCommand);
			m_CommandsByToolStripItem.Add(pasteToolStripMenuItem, this.Commands.PasteCommand);

			m_CommandsByToolStripItem.Add(newToolStripButton, this.Commands.NewCommand);

			m_CommandsByToolStripItem.Add(openToolStripButton, this.Commands.OpenCommand);

			// The split button itself is not mapped. Save and save as run through its
			// DropDownItemClicked and are refreshed by the separate drop-down pass in
			// RefreshCommandExecuters.
			saveToolStripButtons.DefaultItem = saveToolStripMenuItem;
			m_CommandsByToolStripItem.Add(saveToolStripMenuItem, this.Commands.SaveCommand);
			m_CommandsByToolStripItem.Add(saveAsToolStripMenuItem, this.Commands.SaveAsCommand);

			m_CommandsByToolStripItem.Add(printToolStripButton, this.Commands.PrintCommand);

			m_CommandsByToolStripItem.Add(
				gotoLineToolStripMenuItem,
				this.Commands.GotoLineCommand);
			m_CommandsByToolStripItem.Add(
				nextBookmarkToolStripMenuItem,
				this.Commands.GotoNextBookmarkCommand);
			m_CommandsByToolStripItem.Add(
				previousBookmarkToolStripMenuItem,
				this.Commands.GotoPreviousBookmarkCommand);
			m_CommandsByToolStripItem.Add(
				toggleBookmarkToolStripMenuItem,
				this.Commands.ToggleBookmarkCommand);
			m_CommandsByToolStripItem.Add(
				clearBookmarksToolStripMenuItem,
				this.Commands.ClearAllBookmarksCommand);

			m_CommandsByToolStripItem.Add(refreshStripButton, this.Commands.RefreshCommand);
			m_CommandsByToolStripItem.Add(undoStripButton, this.Commands.UndoCommand);
			m_CommandsByToolStripItem.Add(redoStripButton, this.Commands.RedoCommand);

			m_CommandsByToolStripItem.Add(findToolStripButton, this.Commands.FindCommand);
			m_CommandsByToolStripItem.Add(replaceToolStripButton, this.Commands.ReplaceCommand);

			m_CommandsByToolStripItem.Add(showSettingsToolStripButton, this.Commands.ShowSettingsDialogCommand);
		}

		/// <summary>
		/// Fires a new FileNameChangedEvent and enables or disables the file watcher.
		/// </summary>
		/// <param name="newFileName">The current file name.</param>
		protected virtual void OnFileNameChanged(string newFileName)
		{
			// Handlers run before the watcher is retargeted. RefreshCommandExecuters runs last, so
			// item states are recomputed after the name and watcher changed.
			FireFileNameChangedEvent(newFileName);
			// An empty name, as set by the Text setter, turns the watcher off.
			if (!string.IsNullOrEmpty(newFileName))
			{
				EnableFileWatcher();
			}
			else
			{
				DisableFileWatcher();
			}

			RefreshCommandExecuters();
		}

		/// <summary>
		/// Gets or sets the file watcher, this instance will automatically wired
		/// to the changed event and changes some settings.
		/// </summary>
		[Browsable(false)]
		protected FileSystemWatcher FileWatcher
		{
			get => m_FileWatcher; set
			{
				m_FileWatcher = value;
				if (m_FileWatcher != null)
				{
					// The watcher is configured, wired to Changed and enabled only if the watched
					// file exists when it is assigned. Otherwise it is stored as it came.
					if (File.Exists(Path.Combine(m_FileWatcher.Path, m_FileWatcher.Filter)))
					{
						// Only changes to the write time of the file raise Changed.
						m_FileWatcher.NotifyFilter = NotifyFilters.LastWrite;
						m_FileWatcher.IncludeSubdirectories = false;
						m_FileWatcher.Changed += m_FileSystemWatcher_Changed;
						// Changed is raised on this control's thread, so the message box and
						// LoadFile run on the UI thread.
						m_FileWatcher.SynchronizingObject = this;
						m_FileWatcher.EnableRaisingEvents = true;
					}
				}
			}
		}

		/// <summary>
		/// The file system watcher_ changed.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The event arguments.</param>
		private void m_FileSystemWatcher_Changed(object sender, FileSystemEventArgs e)
		{
			// One write can raise several Changed events. Comparing the UTC write time lets only
			// the first event per distinct timestamp prompt. lastWriteTime starts at
			// DateTime.MinValue, so the first change always prompts.
			if (lastWriteTime != File.GetLastWriteTimeUtc(e.FullPath))
			{
				// This is stored before the modal question. Further events for the same write that
				// arrive while the box is open then see an equal time and return.
				lastWriteTime = File.GetLastWriteTimeUtc(e.FullPath);
				if (MessageBoxHelper.ShowMessageBox(MessageBoxResources.ReloadQuestion, MessageBoxResources.Modifications, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					// LoadFile replaces the content and, through RestoreSyntaxEditor, drops
					// bookmarks, line highlights and the modified flag. Unsaved edits are
					// discarded when the user answers Yes.
					this.LoadFile(this.CurrentFileName);
				}
			}
		}

		/// <summary>
		/// The execution of this method should fire a <see cref="IsContentModifiedChanged"/> Event.
		/// </summary>
		/// <param name="isContentModified">The indication whether the content was modified.</param>
		protected virtual void OnIsContentModifiedChanged(bool isContentModified)
		{
			FireIsContentModifiedChangedEvent(isContentModified);
		}

		/// <summary>
		/// Gets or sets a value indicating whether a tool strip should be shown.
		/// </summary>
		public bool ShowToolStrip
		{
			get => m_ShowToolStrip; set
			{
				// toolStrip.Visible is written only on a real change, and the field starts true.
				if (value != ShowToolStrip)
				{
					m_ShowToolStrip = value;
					toolStrip.Visible = m_ShowToolStrip;
				}
			}
		}

		/// <summary>
		/// Handles the <see cref="SyntaxEdit"/> changed of the intern edit control event.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void syntaxEdit_TextChanged(object sender, EventArgs e)
		{
			// This is set on every text change, including the one a load or a Text assignment
			// causes. RestoreSyntaxEditor clears it afterwards, so it must keep running after the
			// text is replaced.
			IsContentModified = true;
			RefreshCommandExecuters();
		}

		/// <summary>
		/// Handles the Selection_Changed event of the syntaxEdit control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void syntaxEdit_SelectionChanged(object sender, EventArgs e)
		{
			RefreshCommandExecuters();
		}

		/// <summary>
		/// Handles the Selection_Changed event of the tool strip control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="ToolStripItemClickedEventArgs"/> instance containing the event data.</param>
		private void toolStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			ToolStripItem item = e.ClickedItem;
			if (item != null)
			{
				// Separators, the split button and the export button are not mapped and are
				// ignored here.
				if (m_CommandsByToolStripItem.ContainsKey(item))
				{
					// An item can look enabled if it was not refreshed since the state changed, so
					// the command's own Enabled decides.
					if (m_CommandsByToolStripItem[item].Enabled)
					{
						m_CommandsByToolStripItem[item].Execute();
						// Executing can change which commands apply, so the items are refreshed
						// right after.
						RefreshCommandExecuters();
					}
				}
			}
		}

		/// <summary>
		/// Refreshes the command executers, to enable or disable them.
		/// </summary>
		private void RefreshCommandExecuters()
		{
			RefreshCommandExecuter(toolStrip);
			RefreshCommandExecuter(contextMenu);
			// toolStrip.Items holds only top-level items, so the save drop-down entries need their
			// own pass.
			foreach (ToolStripItem item in saveToolStripButtons.DropDownItems)
			{
				if (m_CommandsByToolStripItem.ContainsKey(item))
				{
					item.Enabled = m_CommandsByToolStripItem[item].Enabled;
				}
			}
		}

		/// <summary>
		/// Refreshes the command executer by the specified tool strip.
		/// </summary>
		/// <param name="toolStrip">The tool strip.</param>
		private void RefreshCommandExecuter(ToolStrip toolStrip)
		{
			foreach (ToolStripItem item in toolStrip.Items)
			{
				if (m_CommandsByToolStripItem.ContainsKey(item))
				{
					item.Enabled = m_CommandsByToolStripItem[item].Enabled;
				}
			}
		}

		#region events

		/// <summary>
		/// Occurs when [saving file].
		/// </summary>
		public event EventHandler<EventArgs> SavingFile;

		/// <summary>
		/// Fires the saving event.
		/// </summary>
		private void FireSavingEvent()
		{
			// The delegate is copied first, so a handler removed on another thread between the
			// check and the call cannot cause a NullReferenceException. The other Fire methods
			// follow the same pattern.
			EventHandler<EventArgs> handler = SavingFile;
			if (handler != null) handler(this, new EventArgs());
		}

		/// <summary>
		/// Occurs when [saved file].
		/// </summary>
		public event EventHandler<EventArgs> SavedFile;

		/// <summary>
		/// Fires the saved event.
		/// </summary>
		private void FireSavedEvent()
		{
			EventHandler<EventArgs> handler = SavedFile;
			if (handler != null) handler(this, new EventArgs());
		}

        /// <summary>
        /// Occurs when the linecount has changed, that means a new line was added, or a line was removed.
        /// </summary>
	    public event EventHandler<LinesCountChangedEventArgs> LinesCountChanged;

        /// <summary>
        /// fires the LinesCountChanged Event.
        /// </summary>
        /// <param name="lineNumber"></param>
        /// <param name="changedType"></param>
	    private void FireLinesCountChanged(int lineNumber, LinesCountChangedType changedType)
	    {
	        EventHandler<LinesCountChangedEventArgs> handler = LinesCountChanged;
	        if (handler != null) 
                handler(this, new LinesCountChangedEventArgs(lineNumber, changedType));
	    }
        #endregion

		/// <summary>
		/// Saves the file.
		/// </summary>
		/// <param name="fileName">Name of the file.</param>
		/// <returns><c>true</c> if the file could be saved; otherwise <c>false</c>.</returns>
		public bool SaveFile(string fileName)
		{
			// SavingFile is raised before any check. Handlers see it even when SaveCore throws for
			// a missing name or the save fails. SavedFile follows only a successful save.
			FireSavingEvent();
			if (SaveCore(fileName))
			{
				FireSavedEvent();
				return true;
			}

			return false;
		}

		/// <summary>
		/// Saves the core.
		/// </summary>
		/// <param name="fileName">Name of the file.</param>
		/// <returns><c>true</c> if the file could be saved; otherwise <c>false</c>.</returns>
		/// <exception cref="System.IO.FileNotFoundException">The file name was not specified.</exception>
		protected virtual bool SaveCore(string fileName)
		{
			bool isSaved = false;

			if (string.IsNullOrEmpty(fileName))
			{
				throw new FileNotFoundException(MessageBoxResources.FileNameNullOrEmpty);
			}

			//Deactivate the file watcher before saving, so this will not listen to changes, changes which we make within this program.
			DisableFileWatcher();
			// Call the save command and store its return value.
			if (syntaxEdit.SaveFile(fileName))
			{
				IsContentModified = false;
				// Setting a new name raises FileNameChanged, which already re-enables the watcher
				// for that name. The call below re-enables it as well, also when the save failed
				// and the name stayed.
				CurrentFileName = fileName;
				isSaved = true;
			}

			//Enable the new file watcher.
			this.EnableFileWatcher();
			return isSaved;
		}

		/// <summary>
		/// Enables the file watcher.
		/// </summary>
		private void EnableFileWatcher()
		{
			if (!string.IsNullOrEmpty(CurrentFileName))
			{
				if (FileWatcher != null)
				{
					// CurrentFileName needs a directory part. For a bare name GetDirectoryName
					// returns an empty string, which FileSystemWatcher rejects with an
					// ArgumentException.
					FileWatcher.Path = Path.GetDirectoryName(CurrentFileName);
					// The filter is the exact file name, so only that file in the directory is
					// reported.
					FileWatcher.Filter = Path.GetFileName(CurrentFileName);
					FileWatcher.EnableRaisingEvents = true;
				}
				else
				{
					// This goes through the FileWatcher setter, so wiring happens only here. Later
					// calls reuse this instance and only retarget Path and Filter.
					FileWatcher = new FileSystemWatcher(Path.GetDirectoryName(CurrentFileName),
													Path.GetFileName(CurrentFileName));
				}
			}
		}

		/// <summary>
		/// Disables the file watcher.
		/// </summary>
		private void DisableFileWatcher()
		{
			if (FileWatcher != null)
			{
				// The watcher and its Changed handler are kept, so EnableFileWatcher can reuse
				// them.
				FileWatcher.EnableRaisingEvents = false;
			}
		}

		/// <summary>
		/// Loads the file.
		/// </summary>
		/// <param name="fileName">Name of the file.</param>
		/// <returns><c>true</c> if the file could be loaded; otherwise <c>false</c>.</returns>
		public virtual bool LoadFile(string fileName)
		{
			// On failure the name, watcher and editor state stay as they were.
			if (syntaxEdit.LoadFile(fileName))
			{
				CurrentFileName = fileName;
				// This must follow the load. It clears the modified flag the load just set and
				// moves the caret to the end of the new text.
				RestoreSyntaxEditor();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Prints the content.
		/// </summary>
		/// <returns><c>true</c> if the content could be printed; otherwise <c>false</c>.</returns>
		public virtual bool Print()
		{
			// Returns false when the print dialog is cancelled.
			if (syntaxEdit.Printing.ExecutePrintDialog() == DialogResult.OK)
			{
				syntaxEdit.Printing.Print();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Adds the item2 tool bar.
		/// </summary>
		/// <param name="item">The item.</param>
		public void AddItem2ToolBar(ToolStripItem item)
		{
			toolStrip.Items.Add(item);
		}


		/// <summary>
		/// Gets or sets the name of the current file.
		/// </summary>
		/// <value>The name of the current file.</value>
		[Browsable(false)]
		public virtual string CurrentFileName
		{
			get => m_CurrentFileName; 
            internal set
			{
				// Reloading the same file leaves the name unchanged. No FileNameChanged is raised
				// and the watcher is not touched here.
				if (value != m_CurrentFileName)
				{
					m_CurrentFileName = value;
					OnFileNameChanged(m_CurrentFileName);
				}
			}
		}

		/// <summary>
		/// Occurs when [file name changed].
		/// </summary>
		public event EventHandler<FileNameChangedEventArgs> FileNameChanged;
		/// <summary>
		/// Fires the file name changed event.
		/// </summary>
		/// <param name="newFileName">New name of the file.</param>
		private void FireFileNameChangedEvent(string newFileName)
		{
			EventHandler<FileNameChangedEventArgs> handler = FileNameChanged;
			if (handler != null) handler(this, new FileNameChangedEventArgs(newFileName));
		}

		/// <summary>
		/// Gets or sets a value indicating whether Content was modified.
		/// </summary>
		/// <value><c>true</c> if Content was modified; otherwise, <c>false</c>.</value>
		[Browsable(false)]
		public bool IsContentModified
		{
			get => m_IsContentModified; 
            internal set
			{
				if (value != m_IsContentModified)
				{
					m_IsContentModified = value;
					OnIsContentModifiedChanged(m_IsContentModified);
				}
			}
		}

		/// <summary>
		/// Occurs when [content is modified changed].
		/// </summary>
		public event EventHandler<IsContentModifiedChangedEventArgs> IsContentModifiedChanged;

		/// <summary>
		/// Fires the is content modified changed event.
		/// </summary>
		/// <param name="contentIsModified">
		/// The content is modified.
		/// </param>
		private void FireIsContentModifiedChangedEvent(bool contentIsModified)
		{
			EventHandler<IsContentModifiedChangedEventArgs> handler = IsContentModifiedChanged;
			if (handler != null) handler(this, new IsContentModifiedChangedEventArgs(contentIsModified));
		}

		/// <summary>
		/// Gets the available syntax languages.
		/// </summary>
		/// <remarks>This property value should be passed to the syntax editor in the constructor.</remarks>
		/// <value>The available syntax languages.</value>
		[Browsable(false)]
		public Collection<string> AvailableSyntaxLanguages
		{
			get
			{
				// A new collection is built on each read, so changing it does not affect the
				// editor.
				Collection<string> availableLanguages = new Collection<string>();
				
				foreach (string language in Enum.GetNames(typeof(Languages)))
				{
					availableLanguages.Add(language);
				}
				
				return availableLanguages;
			}
		}

		/// <summary>
		/// Gets or sets the syntax language by it name.
		/// </summary>
		/// <value>The syntax language.</value>
		[Editor(typeof(SelectSyntaxLanguageUiTypeEditor), typeof(UITypeEditor))]
		public string SyntaxLanguage
		{
			get => m_SyntaxLanguage; set
			{
				if (m_SyntaxLanguage != value)
				{
					// Null is stored as empty. An empty language keeps the parser's current
					// language, which starts as XML from the designer.
					if (string.IsNullOrEmpty(value))
					{
						value = string.Empty;
					}

					m_SyntaxLanguage = value;

					if (!string.IsNullOrEmpty(value))
					{
						// A non-empty value must be one of the Languages names that
						// AvailableSyntaxLanguages lists. Any other string makes the converter
						// throw.
						EnumConverter converter = new EnumConverter(typeof(Languages));
						Languages language = (Languages)converter.ConvertFromString(m_SyntaxLanguage);

						languageParser.Language = language;
					}
				}
			}
		}

		/// <summary>
		/// Gets the number of the current line (zero based).
		/// </summary>
		/// <value>The number of the current line.</value>
		[Browsable(false)]
		public virtual int CurrentLineNumber => syntaxEdit.Position.Y;

		/// <summary>
		/// Gets the count of the lines.
		/// </summary>
		/// <value>The count of the lines.</value>
		[Browsable(false)]
		public int LinesCount => !string.IsNullOrEmpty(Text) ? syntaxEdit.Lines.Count : 0;

		/// <summary>
		/// Gets or sets the maximal length of the content.
		/// </summary>
		/// <value>The maximal length of the content.</value>
		public int MaxLength
		{
			get => syntaxEdit.MaxLength; set => syntaxEdit.MaxLength = value;
		}

		/// <summary>
		/// Gets the internal syntax edit.
		/// </summary>
		/// <value>The internal syntax edit.</value>
		protected SyntaxEdit InternalEditor => syntaxEdit;

		/// <summary>
		/// Gets the bookmarks.
		/// </summary>
		/// <value>The bookmarks.</value>
		[Browsable(false)]
		public IBookmarks Bookmarks => m_Bookmarks ?? (m_Bookmarks = new Bookmarks(this, this.syntaxEdit));

		/// <summary>
		/// Gets the editor settings.
		/// </summary>
		/// <value>The editor settings.</value>
		[Browsable(false)]
		public IEditorSettings EditorSettings => m_EditorSettings ?? (m_EditorSettings = new EditorSettings(syntaxEdit));

		/// <summary>
		/// Gets the commands.
		/// </summary>
		/// <value>The commands.</value>
		[Browsable(false)]
		public ICommandsList Commands => m_Commands ?? (m_Commands = new CommandsList(this, this));

		/// <summary>
		/// Gets the text functions.
		/// </summary>
		/// <value>The text functions.</value>
		[Browsable(false)]
		public ITextFunctions TextFunctions => m_TextFunctions ?? (m_TextFunctions = new TextFunctions(this, syntaxEdit));

		/// <summary>
		/// Gets the selected text of the edit control.
		/// </summary>
		/// <remarks>If no text is selected an empty string will be returned.</remarks>
		/// <value>The selected text.</value>
		[Browsable(false)]
		public string SelectedText =>
			syntaxEdit.Selection == null || string.IsNullOrEmpty(this.syntaxEdit.Selection.SelectedText)
			? string.Empty
			: syntaxEdit.Selection.SelectedText;

		/// <summary>
		/// 	Gets or sets the text within the intern <see cref="SyntaxEdit"/> control.
		/// </summary>
		[Bindable(true)]
		public string Text
		{
			get => syntaxEdit.Text; set
			{
				// SureNotReadOnly throws instead of returning false, so a read-only control
				// rejects the assignment with ReadOnlyException.
				if (SureNotReadOnly())
				{
					syntaxEdit.Text = value;
					RestoreSyntaxEditor();
					// An empty name detaches the text from any file and turns the watcher off.
					CurrentFileName = string.Empty;
				}
			}
		}

		/// <summary>
		/// 	Gets or sets a value indicating whether the return command is allowed within the program.
		/// </summary>
		public bool AcceptReturns
		{
			get => syntaxEdit.AcceptReturns; set => syntaxEdit.AcceptReturns = value;
		}

		/// <summary>
		/// Use this to assert whether a control is in a read only mode.
		/// </summary>
		/// <returns><c>true</c> if the control is not readonly; otherwise a <see cref="ReadOnlyException"/> will be thrown.</returns>
		/// <exception cref="ReadOnlyException">Will be thrown if the control is in a read only mode.</exception>
		public bool SureNotReadOnly()
		{
			Trace.Assert(TextFunctions != null);
			if (TextFunctions.ReadOnly)
			{
				throw new ReadOnlyException(MessageBoxResources.ReadOnlyText);
			}
			return true;
		}

		/// <summary>
		/// 	Gets or sets the current file extensions.
		/// </summary>
		/// <value>The file extension.</value>
		public string FileExtension
		{
			get
			{
				// Null or empty falls back to EditorSettings.DefaultFileExtension, which is then
				// cached. Assigning an empty string restores the default on the next read.
				if (string.IsNullOrEmpty(m_FileExtension))
				{
					m_FileExtension = EditorSettings.DefaultFileExtension;
				}
				return m_FileExtension;
			}
			set { m_FileExtension = value; }
		}

		/// <summary>
		/// 	Gets or sets the filter.
		/// </summary>
		/// <value>The filter.</value>
		public FileExtensionFilterCollection Filter
		{
			get
			{
				// Assigning null makes the next read return EditorSettings.FileExtensionFilters
				// again.
				if (m_Filter == null)
				{
					m_Filter = EditorSettings.FileExtensionFilters;
				}
				return m_Filter;
			}
			set { m_Filter = value; }
		}

		/// <summary>
		/// Restores specific <see cref="SyntaxEdit"/> properties.
		/// </summary>
		private void RestoreSyntaxEditor()
		{
			Bookmarks.ClearAllBookmarks();
			TextFunctions.ClearAllLineHighlights();
			// This puts the caret after the last character. With 3 lines and a last line of length
			// 7 the call is MoveTo(7, 2). Lines.Count - 1 assumes at least one line.
			syntaxEdit.Source.MoveTo(syntaxEdit.Lines[syntaxEdit.Lines.Count - 1].Length, syntaxEdit.Lines.Count - 1);
			IsContentModified = false;
		}

		/// <summary>
		/// 	Gets the point of the current position.
		/// </summary>
		/// <value>The current position.</value>
		[Browsable(false)]
		public Point CurrentPosition => syntaxEdit.Position;

		public ToolStrip ToolStripBar => toolStrip;

	    /// <summary>
	    /// Gives other types in the assembly the same path as content changes, so oldLinesCount
	    /// stays in step.
	    /// </summary>
	    internal void FireLinesCountChangedEvent(int lineNumber)
	    {
	        this.OnLinesCountChanged(lineNumber);
	    }
	}
}
