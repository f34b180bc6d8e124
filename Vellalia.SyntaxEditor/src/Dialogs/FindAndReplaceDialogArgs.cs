/*
 * Plain data carriers that the find-and-replace form builds on each button press and passes to its
 * caller's handlers; each holds the values given to its constructor, which setters can change
 * afterwards.
 */
namespace Vellalia.SyntaxEditor.Dialogs
{
	public class FindNextArgs
	{
		private string m_Text2Find;
		private SearchOptions m_SearchOptions;

		public string Text2Find
		{
			get 
			{
				return m_Text2Find;
			}
			set 
			{
				m_Text2Find = value;
			}
		}

		public SearchOptions SearchOptions
		{
			get 
			{
				return m_SearchOptions;
			}
			set 
			{
				m_SearchOptions = value;
			}
		}

		public FindNextArgs(string text2Find, SearchOptions searchOptions)
		{
			this.Text2Find = text2Find;
			this.SearchOptions = searchOptions;
		}
	}

	/// <summary>
	/// Shares the search text and options with FindNextArgs and adds the replacement text and a
	/// flag asking the handler to replace every match rather than one.
	/// </summary>
	public class ReplaceArgs
	{
		private string m_Text2Find;
		private string m_ReplaceWith;
		private bool m_ReplaceAll;
		private SearchOptions m_SearchOptions;

		public string Text2Find
		{
			get 
			{
				return m_Text2Find;
			}
			set 
			{
				m_Text2Find = value;
			}
		}

		public string TextForReplacement
		{
			get 
			{
				return m_ReplaceWith;
			}
			set 
			{
				m_ReplaceWith = value;
			}
		}

		/// <summary>
		/// True only when the request came from the Replace All button.
		/// </summary>
		public bool ReplaceAll
		{
			get 
			{
				return m_ReplaceAll;
			}
			set 
			{
				m_ReplaceAll = value;
			}
		}

		public SearchOptions SearchOptions
		{
			get 
			{
				return m_SearchOptions;
			}
			set 
			{
				m_SearchOptions = value;
			}
		}

		public ReplaceArgs(string text2Find, string textForReplacement, bool replaceAll, SearchOptions searchOptions)
		{
			this.Text2Find = text2Find;
			this.TextForReplacement = textForReplacement;
			this.ReplaceAll = replaceAll;
			this.SearchOptions = searchOptions;
		}
	}

}
