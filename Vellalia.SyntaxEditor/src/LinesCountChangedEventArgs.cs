/*
 * Event data naming the line that was inserted or removed and which of the two happened; Bookmarks
 * uses it to shift bookmarks lying strictly below that line by one.
 */
using System;

namespace Vellalia.SyntaxEditor
{
	public class LinesCountChangedEventArgs : EventArgs
	{
		private int m_LineNumber;
		private LinesCountChangedType m_LinesCountChangedType;

		public int LineNumber 
		{
			get { return m_LineNumber; }
			set { m_LineNumber = value; }
		}

		public LinesCountChangedType LinesCountChangedType 
		{ 
			get{ return m_LinesCountChangedType;}
			set{ m_LinesCountChangedType = value;}
		}

		public LinesCountChangedEventArgs(int lineNumber, LinesCountChangedType lineCountChangedType)
		{
			this.LinesCountChangedType = lineCountChangedType;
			this.LineNumber = lineNumber;
		}
	}
}
