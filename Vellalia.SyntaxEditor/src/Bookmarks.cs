/*
 * Keeps a list of bookmark objects in step with the bookmarks held by the QWhale editor's source.
 * QWhale remains the reference for lookups and navigation, and HasLineBookmark asks it rather than
 * the list. SetBookmark creates a QWhale bookmark with the lowest free number plus a matching
 * Bookmark, or returns the existing entry for that line. ClearBookmarkByLine and ClearAllBookmarks
 * remove entries from both sides, and a handler on LinesCountChanged shifts the stored line
 * numbers after edits.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Collections.ObjectModel;

namespace Vellalia.SyntaxEditor
{
	internal class Bookmarks : IBookmarks
	{
//#########################################################################################
//Private Member variables
//#########################################################################################
		private List<IBookmark> m_Items = new List<IBookmark>();
		private QWhale.Editor.SyntaxEdit m_QWSyntaxEdit;
		private ISyntaxEditor m_SyntaxEditor;
//#########################################################################################
//Construction/Destruction
//#########################################################################################
		public Bookmarks(ISyntaxEditor syntaxEditor, QWhale.Editor.SyntaxEdit qwhaleSyntaxEdit)
		{
			m_SyntaxEditor = syntaxEditor;
			m_QWSyntaxEdit = qwhaleSyntaxEdit;
			// This subscription keeps the stored line numbers current; without it, the
			// number-and-line matching in SetBookmark and ClearBookmarkByLine would stop finding
			// entries after lines change above a bookmark.
			syntaxEditor.LinesCountChanged += new EventHandler<LinesCountChangedEventArgs>(syntaxEditor_LinesCountChanged);
		}

		/// <summary>
		/// A bookmark below the inserted line moves down by one, e.g. line 7 becomes 8 after an
		/// insert at line 5. A bookmark below a deleted line moves up by one.
		/// </summary>
		private void syntaxEditor_LinesCountChanged(object sender, LinesCountChangedEventArgs e)
		{
			foreach (IBookmark bm in this.Items)
			{
				// A bookmark on the changed line itself stays put; only bookmarks strictly below
				// it move. The cast holds because SetBookmark adds nothing but Bookmark instances.
				if (e.LinesCountChangedType == Vellalia.SyntaxEditor.LinesCountChangedType.NewLine && bm.LineNumber > e.LineNumber)
				{
					((Bookmark)bm).LineNumber++;
				}
				else if (e.LinesCountChangedType == Vellalia.SyntaxEditor.LinesCountChangedType.RemovedLine && bm.LineNumber > e.LineNumber)
				{
					((Bookmark)bm).LineNumber--;
				}				
			}
		}

//#########################################################################################
//Public Methods
//#########################################################################################
		public virtual IBookmark SetBookmark(int lineNumber)
		{
			// The free number is found before the line check, so it is computed even when an
			// existing bookmark is returned.
			int newBookmarkNumber = GetNewBookmarkNumber();
			int qwhaleBookmark = m_QWSyntaxEdit.Source.BookMarks.GetBookMark(lineNumber);
			if (qwhaleBookmark < 0) //means NO qWhale-Bookmark found
			{
				
				m_QWSyntaxEdit.Source.BookMarks.SetBookMark(lineNumber, newBookmarkNumber);
				IBookmark bookmark = new Bookmark(lineNumber, newBookmarkNumber);
				m_Items.Add(bookmark);
				return bookmark;
			}
			else //Bookmark found -> update only
			{
				IBookmark bookmark = null;
				// The list entry is matched on both its number and its line, so it must mirror
				// QWhale's record exactly for the lookup to succeed.
				QWhale.Editor.IBookMark qwhaleBookmarkItem = m_QWSyntaxEdit.Source.BookMarks[qwhaleBookmark];
				
				foreach (IBookmark item in this.Items)
				{
					if (item.Id == qwhaleBookmarkItem.Index && item.LineNumber == qwhaleBookmarkItem.Line)
					{
						bookmark = item;
						break;
					}
				}
				
				Trace.Assert(bookmark != null, "Internal error: QWhaleBookmarkCollection and SyntaxEditorBookmarkCollection are not synchronous.");
				return bookmark;
			}
		}

		/// <summary>
		/// Probes 0, 1, 2 and upward and returns the lowest number QWhale has no bookmark for; with
		/// 0, 1 and 3 in use it returns 2.
		/// </summary>
		private int GetNewBookmarkNumber()
		{
			int i = -1;
			Point p;
			do
			{
				++i;
				// if bookmark number is NOT found, return the number
			}
			while (m_QWSyntaxEdit.Source.BookMarks.FindBookMark(i, out p));
			return i;
		}

		public virtual bool GotoPreviousBookmark()
		{
			for (int linenumber = m_SyntaxEditor.CurrentLineNumber - 1; linenumber >= 0; linenumber--)
			{
				if (HasLineBookmark(linenumber))
				{
					m_QWSyntaxEdit.Position = new Point(0, linenumber);
					return true;
				}
			}
			return false;
		}

		public virtual bool GotoNextBookmark()
		{
			// Works like GotoPreviousBookmark but scans downward, up to and including LinesCount.
			for (int linenumber = m_SyntaxEditor.CurrentLineNumber + 1; linenumber <= m_SyntaxEditor.LinesCount; linenumber++)
			{
				if (HasLineBookmark(linenumber))
				{
					m_QWSyntaxEdit.Position = new Point(0, linenumber);
					return true;
				}
			}
			return false;
		}

		public virtual bool GotoBookmarkById(int numberOfBookmark)
		{
			Point pos;
			if (m_QWSyntaxEdit.Source.BookMarks.FindBookMark(numberOfBookmark, out pos))
			{
				// Unlike the line scans, this moves to the position QWhale stored with the
				// bookmark, through the editor's TextFunctions.
				m_SyntaxEditor.TextFunctions.MoveTo(pos);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Deletes Bookmark
		/// </summary>
		/// <param name="lineNumber"></param>
		/// <returns>Returns <c>true</c> if Bookmark was deleted, otherwise <c>false</c>.</returns>
		public virtual bool ClearBookmarkByLine(int lineNumber)
		{
			if (lineNumber >= 0)
			{
				int bookmarkId = m_QWSyntaxEdit.Source.BookMarks.GetBookMark(lineNumber);
				m_QWSyntaxEdit.Source.BookMarks.ClearBookMark(bookmarkId);
				
				//look for bookmark in CLR bookmark collection
				foreach (IBookmark b in m_Items)
				{
					if (b.Id == bookmarkId && b.LineNumber == lineNumber)
					{
						// Removing inside the foreach works only because the method returns at
						// once, before the enumerator advances.
						m_Items.Remove(b);
						return true;
					}
				}

			}
			return false;
		}

		public virtual void ClearAllBookmarks()
		{
			m_QWSyntaxEdit.Source.BookMarks.ClearAllBookMarks();
			m_Items.Clear();
		}

		public virtual bool HasLineBookmark(int lineNumber)
		{
			return m_QWSyntaxEdit.Source.BookMarks.GetBookMark(lineNumber) >= 0;
		}

//#########################################################################################
//Public Properties
//#########################################################################################
		public ReadOnlyCollection<IBookmark> Items
		{
			get
			{
				// AsReadOnly wraps the list, so callers can read the entries and change Enabled
				// but cannot add or remove entries.
				return m_Items.AsReadOnly();
			}
		}
	}
}
