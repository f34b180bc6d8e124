/*
 * Holds one bookmark's number, the line it marks and an enabled flag that starts out true; the
 * number is fixed at construction, while the line can only be moved from inside this assembly.
 */
namespace Vellalia.SyntaxEditor
{
	internal class Bookmark : IBookmark
	{

//#########################################################################################
//Private Member variables
//#########################################################################################
		private int m_BookmarkNumber;
		private int m_LineNumber;
		private bool m_Enabled = true;

//#########################################################################################
//Construction/Destruction
//#########################################################################################

		internal Bookmark(int lineNumber, int bookmarkNumber)
		{
			m_LineNumber = lineNumber;
			m_BookmarkNumber = bookmarkNumber;
		}

//#########################################################################################
//Public Properties
//#########################################################################################
		public int Id
		{
			get { return m_BookmarkNumber; }
		}

		public int LineNumber
		{
			get { return m_LineNumber; }
			// Internal so that only code in this assembly, such as the line-count handler in
			// Bookmarks, can shift the line after lines are inserted or removed above it.
			internal set { m_LineNumber = value; }
		}

		public bool Enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}
	}
}
