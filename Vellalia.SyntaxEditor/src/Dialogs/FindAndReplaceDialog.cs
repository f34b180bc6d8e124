/*
 * Runs a find-and-replace form that gathers search text, replacement text and option flags and
 * passes them to two caller-supplied delegates, one for Find Next and one for Replace. Two
 * toolstrip buttons act as a mode switch: checking one unchecks the other and reshapes the form,
 * hiding or showing the replacement row. Each click builds a fresh argument object from the combo
 * boxes and check boxes, and when a delegate returns false the form reports no more occurrences
 * and closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using Vellalia.SyntaxEditor.Properties;

namespace Vellalia.SyntaxEditor.Dialogs
{

	public class FindAndReplaceDialog : Form
	{
		private FindNextHandler m_HandleFindNext;
		private ReplaceHandler m_HandleReplace;

		/// <summary>
		/// InitializeComponent must run first, since it creates the controls and wires the
		/// toolstrip CheckStateChanged handler, so checking a mode button here applies that mode's
		/// layout at once. If findOrReplace matches neither value, no button is checked and the
		/// designer layout stays.
		/// </summary>
		public FindAndReplaceDialog(FindReplace findOrReplace, IList<string> lastText2Find, IList<string> lastTextForReplacement, SearchOptions lastSearchOptions, FindNextHandler handleFindNext, ReplaceHandler handleReplace)
		{
			InitializeComponent();

			m_HandleFindNext = handleFindNext;
			m_HandleReplace = handleReplace;

			if(findOrReplace == FindReplace.Find)
				this.findToolStripButton.Checked = true;
			else if(findOrReplace == FindReplace.Replace)
				this.replaceToolStripButton.Checked = true;

			// A null history list leaves the combo box as the designer built it; a non-null one
			// replaces its items, copied into an array so AddRange takes them in list order.
			if(lastText2Find != null)
			{
				cboFind.Items.Clear();
				string[] aLastText2Find = new string[lastText2Find.Count];
				lastText2Find.CopyTo(aLastText2Find, 0);
				cboFind.Items.AddRange(aLastText2Find);
			}
			if(lastTextForReplacement != null)
			{
				cboReplaceWith.Items.Clear();
				string[] aLastTextForReplacement = new string[lastTextForReplacement.Count];
				lastTextForReplacement.CopyTo(aLastTextForReplacement, 0);
				cboReplaceWith.Items.AddRange(aLastTextForReplacement);
			}

			InitializeLastSearchOptions(lastSearchOptions);
		}

		/// <summary>
		/// Each check box mirrors one bit of the flags; for example CaseSensitive | BackwardSearch
		/// checks exactly those two boxes and clears the other five.
		/// </summary>
		private void InitializeLastSearchOptions(SearchOptions lastSearchOptions)
		{
			chkCaseSensitive.Checked = (lastSearchOptions & SearchOptions.CaseSensitive) == SearchOptions.CaseSensitive;
			chkWholeWordsOnly.Checked = (lastSearchOptions & SearchOptions.WholeWordsOnly) == SearchOptions.WholeWordsOnly;
			chkBackwardSearch.Checked = (lastSearchOptions & SearchOptions.BackwardSearch) == SearchOptions.BackwardSearch;
			chkPromptOnReplace.Checked = (lastSearchOptions & SearchOptions.PromptOnReplace) == SearchOptions.PromptOnReplace;
			chkSelectionOnly.Checked = (lastSearchOptions & SearchOptions.SelectionOnly) == SearchOptions.SelectionOnly;
			chkEntireScope.Checked = (lastSearchOptions & SearchOptions.EntireScope) == SearchOptions.EntireScope;
			chkUseRegularExpressions.Checked = (lastSearchOptions & SearchOptions.UseRegularExpressions) == SearchOptions.UseRegularExpressions;
		}

		/// <summary>
		/// Find mode hides the replacement row, disables both replace buttons, moves the options
		/// group up to y=88 and Find Next to y=234, and shrinks the form to 327 by 296.
		/// </summary>
		private void SetEnvironmentForFind()
		{
			SuspendLayout();

			this.lblReplaceWith.Visible = false;
			this.cboReplaceWith.Visible = false;
			this.btnReplace.Enabled = false;
			this.btnReplaceAll.Enabled = false;
			this.gbxSearchOptions.Location = new System.Drawing.Point(12, 88);
			this.btnFindNext.Location = new System.Drawing.Point(234, 234);
			this.Size = new System.Drawing.Size(327, 296);

			ResumeLayout();
		}

		/// <summary>
		/// Reverse of the find layout: the options group drops 53 pixels to y=141 to make room for
		/// the replacement row, and the form grows 93 pixels to 327 by 389.
		/// </summary>
		private void SetEnvironmentForReplace()
		{
			SuspendLayout();

			this.lblReplaceWith.Visible = true;
			this.cboReplaceWith.Visible = true;
			this.btnReplace.Enabled = true;
			this.btnReplaceAll.Enabled = true;
			this.gbxSearchOptions.Location = new System.Drawing.Point(12, 141);
			this.btnFindNext.Location = new System.Drawing.Point(234, 297);
			this.Size = new System.Drawing.Size(327, 389);

			ResumeLayout();
		}

		/// <summary>
		/// Any false result from either handler ends here, so one failed search closes the dialog.
		/// </summary>
		private void NoMoreOccurrences()
		{
			MessageBoxHelper.ShowMessageBox(MessageBoxResources.NoMoreOccurrences);
			this.Close();
		}

		#region Public delegates

		public delegate bool FindNextHandler(FindNextArgs e);
		public delegate bool ReplaceHandler(ReplaceArgs e);

		#endregion

		#region Protected methods

		protected void OnFindNext(string text2Find, SearchOptions searchOptions)
		{
			if(!m_HandleFindNext(new FindNextArgs(text2Find, searchOptions)))
				NoMoreOccurrences();
		}

		protected void OnReplace(ReplaceArgs e)
		{
			if(!m_HandleReplace(e))
				NoMoreOccurrences();
		}

		#endregion

		#region Events

		/// <summary>
		/// Keeps exactly one mode button checked. Checking a button unchecks the others, which
		/// re-enters this handler for each of them and applies their layout first; the outer call
		/// then applies the clicked button's layout last, so it wins. Clicking the already checked
		/// button unchecks it, but with no other button checked it is re-checked at once, so the
		/// mode cannot be cleared.
		/// </summary>
		private void toolStripButton_CheckStateChanged(object sender, EventArgs e)
		{
			ToolStripButton button = sender as ToolStripButton;

			if(button != null)
			{
				List<ToolStripButton> listButtons = GetOtherCheckableToolStripButtons(button);

				if(button.Checked)
				{
					foreach(ToolStripButton item in listButtons)
						item.CheckState = CheckState.Unchecked;
				}
				else
				{
					if(!AreOtherButtonChecked(listButtons))
						button.Checked = true;
					else
						button.Checked = false;
				}

				// Buttons are matched by Name; another checkable button would need its own branch
				// here to change the layout.
				if(button.Name == this.findToolStripButton.Name)
				{
					SetEnvironmentForFind();
				}
				else if(button.Name == this.replaceToolStripButton.Name)
				{
					SetEnvironmentForReplace();
				}
			}
		}

		private static bool AreOtherButtonChecked(List<ToolStripButton> listButtons)
		{
			bool resultAreOtherButtonChecked = false;

			foreach(ToolStripButton button in listButtons)
			{
				if(button.CheckState == CheckState.Checked)
				{
					resultAreOtherButtonChecked = true;
					break;
				}
			}

			return resultAreOtherButtonChecked;
		}

		/// <summary>
		/// Collects only CheckOnClick buttons other than currentButton, so the separator and any
		/// plain buttons take no part in the mutual exclusion.
		/// </summary>
		private List<ToolStripButton> GetOtherCheckableToolStripButtons(ToolStripButton currentButton)
		{
			List<ToolStripButton> result = new List<ToolStripButton>();

			foreach(ToolStripItem item in this.toolStrip1.Items)
			{
				ToolStripButton button = item as ToolStripButton;
				if((button != null) && (button.CheckOnClick))
					if(!button.Equals(currentButton))
						result.Add(button);
			}

			return result;
		}

		#endregion

		/// <summary>
		/// Inverse of InitializeLastSearchOptions: starts from None and ORs in one flag per checked
		/// box, so options read back equal those loaded, limited to these seven flags.
		/// </summary>
		protected virtual SearchOptions CurrentSearchOptions
		{
			get
			{
				SearchOptions currentSearchOptions = SearchOptions.None;

				if(chkCaseSensitive.Checked)
					currentSearchOptions = currentSearchOptions | SearchOptions.CaseSensitive;
				if(chkWholeWordsOnly.Checked)
					currentSearchOptions = currentSearchOptions | SearchOptions.WholeWordsOnly;
				if(chkBackwardSearch.Checked)
					currentSearchOptions = currentSearchOptions | SearchOptions.BackwardSearch;
				if(chkPromptOnReplace.Checked)
					currentSearchOptions = currentSearchOptions | SearchOptions.PromptOnReplace;
				if(chkSelectionOnly.Checked)
					currentSearchOptions = currentSearchOptions | SearchOptions.SelectionOnly;
				if(chkEntireScope.Checked)
					currentSearchOptions = currentSearchOptions | SearchOptions.EntireScope;
				if(chkUseRegularExpressions.Checked)
					currentSearchOptions = currentSearchOptions | SearchOptions.UseRegularExpressions;

				return currentSearchOptions;
			}
		}

		private void btnFindNext_Click(object sender, EventArgs e)
		{
			OnFindNext(cboFind.Text, CurrentSearchOptions);
		}

		/// <summary>
		/// Both replace buttons send the same fields and differ only in the ReplaceAll flag: false
		/// here, true in btnReplaceAll_Click.
		/// </summary>
		private void btnReplace_Click(object sender, System.EventArgs e)
		{
			OnReplace(new ReplaceArgs(cboFind.Text, cboReplaceWith.Text, false, CurrentSearchOptions));
		}

		private void btnReplaceAll_Click(object sender, EventArgs e)
		{
			OnReplace(new ReplaceArgs(cboFind.Text, cboReplaceWith.Text, true, CurrentSearchOptions));
		}

		/// <summary>
		/// KeyPreview is set on the form, so these keys reach it even while a child control has
		/// focus; Enter runs Find Next in either mode.
		/// </summary>
		private void FindAndReplaceDialog_KeyPress(object sender, KeyPressEventArgs e)
		{
			if(e.KeyChar == (char)Keys.Escape)
			{
				this.Close();
			}
			else if(e.KeyChar == (char)Keys.Enter)
			{
				btnFindNext_Click(this, new EventArgs());
			}
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.ToolStripButton findToolStripButton;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.GroupBox gbxSearchOptions;
		private System.Windows.Forms.Label lblFind;
		private System.Windows.Forms.Label lblReplaceWith;
		private System.Windows.Forms.ComboBox cboFind;
		private System.Windows.Forms.ComboBox cboReplaceWith;
		private System.Windows.Forms.Button btnFindNext;
		private System.Windows.Forms.CheckBox chkCaseSensitive;
		private System.Windows.Forms.CheckBox chkWholeWordsOnly;
		private System.Windows.Forms.CheckBox chkUseRegularExpressions;
		private System.Windows.Forms.CheckBox chkBackwardSearch;
		private System.Windows.Forms.CheckBox chkSelectionOnly;
		private System.Windows.Forms.CheckBox chkEntireScope;
		private System.Windows.Forms.CheckBox chkPromptOnReplace;
		private System.Windows.Forms.ToolStripButton replaceToolStripButton;
		private System.Windows.Forms.Button btnReplace;
		private System.Windows.Forms.Button btnReplaceAll;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}


		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FindAndReplaceDialog));
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.findToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.replaceToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.gbxSearchOptions = new System.Windows.Forms.GroupBox();
			this.chkCaseSensitive = new System.Windows.Forms.CheckBox();
			this.chkWholeWordsOnly = new System.Windows.Forms.CheckBox();
			this.chkUseRegularExpressions = new System.Windows.Forms.CheckBox();
			this.chkBackwardSearch = new System.Windows.Forms.CheckBox();
			this.chkSelectionOnly = new System.Windows.Forms.CheckBox();
			this.chkEntireScope = new System.Windows.Forms.CheckBox();
			this.chkPromptOnReplace = new System.Windows.Forms.CheckBox();
			this.lblReplaceWith = new System.Windows.Forms.Label();
			this.lblFind = new System.Windows.Forms.Label();
			this.cboFind = new System.Windows.Forms.ComboBox();
			this.cboReplaceWith = new System.Windows.Forms.ComboBox();
			this.btnFindNext = new System.Windows.Forms.Button();
			this.btnReplace = new System.Windows.Forms.Button();
			this.btnReplaceAll = new System.Windows.Forms.Button();
			this.toolStrip1.SuspendLayout();
			this.gbxSearchOptions.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolStrip1
			// 
			resources.ApplyResources(this.toolStrip1, "toolStrip1");
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.findToolStripButton,
            this.toolStripSeparator1,
            this.replaceToolStripButton});
			this.toolStrip1.Name = "toolStrip1";
			// 
			// findToolStripButton
			// 
			this.findToolStripButton.CheckOnClick = true;
			resources.ApplyResources(this.findToolStripButton, "findToolStripButton");
			this.findToolStripButton.Name = "findToolStripButton";
			this.findToolStripButton.CheckStateChanged += new System.EventHandler(this.toolStripButton_CheckStateChanged);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
			// 
			// replaceToolStripButton
			// 
			this.replaceToolStripButton.CheckOnClick = true;
			resources.ApplyResources(this.replaceToolStripButton, "replaceToolStripButton");
			this.replaceToolStripButton.Name = "replaceToolStripButton";
			this.replaceToolStripButton.CheckStateChanged += new System.EventHandler(this.toolStripButton_CheckStateChanged);
			// 
			// gbxSearchOptions
			// 
			this.gbxSearchOptions.Controls.Add(this.chkCaseSensitive);
			this.gbxSearchOptions.Controls.Add(this.chkWholeWordsOnly);
			this.gbxSearchOptions.Controls.Add(this.chkUseRegularExpressions);
			this.gbxSearchOptions.Controls.Add(this.chkBackwardSearch);
			this.gbxSearchOptions.Controls.Add(this.chkSelectionOnly);
			this.gbxSearchOptions.Controls.Add(this.chkEntireScope);
			this.gbxSearchOptions.Controls.Add(this.chkPromptOnReplace);
			resources.ApplyResources(this.gbxSearchOptions, "gbxSearchOptions");
			this.gbxSearchOptions.Name = "gbxSearchOptions";
			this.gbxSearchOptions.TabStop = false;
			// 
			// chkCaseSensitive
			// 
			resources.ApplyResources(this.chkCaseSensitive, "chkCaseSensitive");
			this.chkCaseSensitive.Name = "chkCaseSensitive";
			this.chkCaseSensitive.UseVisualStyleBackColor = true;
			// 
			// chkWholeWordsOnly
			// 
			resources.ApplyResources(this.chkWholeWordsOnly, "chkWholeWordsOnly");
			this.chkWholeWordsOnly.Name = "chkWholeWordsOnly";
			this.chkWholeWordsOnly.UseVisualStyleBackColor = true;
			// 
			// chkUseRegularExpressions
			// 
			resources.ApplyResources(this.chkUseRegularExpressions, "chkUseRegularExpressions");
			this.chkUseRegularExpressions.Name = "chkUseRegularExpressions";
			this.chkUseRegularExpressions.UseVisualStyleBackColor = true;
			// 
			// chkBackwardSearch
			// 
			resources.ApplyResources(this.chkBackwardSearch, "chkBackwardSearch");
			this.chkBackwardSearch.Name = "chkBackwardSearch";
			this.chkBackwardSearch.UseVisualStyleBackColor = true;
			// 
			// chkSelectionOnly
			// 
			resources.ApplyResources(this.chkSelectionOnly, "chkSelectionOnly");
			this.chkSelectionOnly.Name = "chkSelectionOnly";
			this.chkSelectionOnly.UseVisualStyleBackColor = true;
			// 
			// chkEntireScope
			// 
			resources.ApplyResources(this.chkEntireScope, "chkEntireScope");
			this.chkEntireScope.Name = "chkEntireScope";
			this.chkEntireScope.UseVisualStyleBackColor = true;
			// 
			// chkPromptOnReplace
			// 
			resources.ApplyResources(this.chkPromptOnReplace, "chkPromptOnReplace");
			this.chkPromptOnReplace.Name = "chkPromptOnReplace";
			this.chkPromptOnReplace.UseVisualStyleBackColor = true;
			// 
			// lblReplaceWith
			// 
			resources.ApplyResources(this.lblReplaceWith, "lblReplaceWith");
			this.lblReplaceWith.Name = "lblReplaceWith";
			// 
			// lblFind
			// 
			resources.ApplyResources(this.lblFind, "lblFind");
			this.lblFind.Name = "lblFind";
			// 
			// cboFind
			// 
			this.cboFind.FormattingEnabled = true;
			resources.ApplyResources(this.cboFind, "cboFind");
			this.cboFind.Name = "cboFind";
			// 
			// cboReplaceWith
			// 
			this.cboReplaceWith.FormattingEnabled = true;
			resources.ApplyResources(this.cboReplaceWith, "cboReplaceWith");
			this.cboReplaceWith.Name = "cboReplaceWith";
			// 
			// btnFindNext
			// 
			resources.ApplyResources(this.btnFindNext, "btnFindNext");
			this.btnFindNext.Name = "btnFindNext";
			this.btnFindNext.UseVisualStyleBackColor = true;
			this.btnFindNext.Click += new System.EventHandler(this.btnFindNext_Click);
			// 
			// btnReplace
			// 
			resources.ApplyResources(this.btnReplace, "btnReplace");
			this.btnReplace.Name = "btnReplace";
			this.btnReplace.UseVisualStyleBackColor = true;
			this.btnReplace.Click += new System.EventHandler(this.btnReplace_Click);
			// 
			// btnReplaceAll
			// 
			resources.ApplyResources(this.btnReplaceAll, "btnReplaceAll");
			this.btnReplaceAll.Name = "btnReplaceAll";
			this.btnReplaceAll.UseVisualStyleBackColor = true;
			this.btnReplaceAll.Click += new System.EventHandler(this.btnReplaceAll_Click);
			// 
			// FindAndReplaceDialog
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.btnReplaceAll);
			this.Controls.Add(this.btnReplace);
			this.Controls.Add(this.btnFindNext);
			this.Controls.Add(this.cboReplaceWith);
			this.Controls.Add(this.cboFind);
			this.Controls.Add(this.lblReplaceWith);
			this.Controls.Add(this.lblFind);
			this.Controls.Add(this.gbxSearchOptions);
			this.Controls.Add(this.toolStrip1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FindAndReplaceDialog";
			this.ShowInTaskbar = false;
			this.TopMost = true;
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FindAndReplaceDialog_KeyPress);
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.gbxSearchOptions.ResumeLayout(false);
			this.gbxSearchOptions.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		
		#endregion

		#endregion
	}

}
