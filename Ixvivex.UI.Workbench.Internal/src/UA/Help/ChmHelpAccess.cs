using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Ixvivex.UI.UA.Help;

namespace Ixvivex.UI.Workbench.Internal.UA.Help
{
	/// <summary>
	/// Represents a resource for access help functionality for chm files.
	/// </summary>
	public class ChmHelpAccess
	{
		/// <summary>
		/// Same shape as Help.ShowHelp(Control, string, HelpNavigator, object); the internal
		/// constructor lets another display function be supplied.
		/// </summary>
		readonly Action<Control, String, HelpNavigator, object> m_DisplayHelpFunc;

		internal ChmHelpAccess(Action<Control, String, HelpNavigator, object> displayHelpFunc)
			: base()
		{
			m_DisplayHelpFunc = displayHelpFunc;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ChmHelpAccess"/> class.
		/// </summary>
		public ChmHelpAccess() : base()
		{
			m_DisplayHelpFunc = System.Windows.Forms.Help.ShowHelp;
		}

        /// <summary>
        /// Maps the help kind to the corresponding help navigator of the windows help engine.
        /// </summary>
		private static readonly Dictionary<HelpDisplayStyle, HelpNavigator> HelpDisplayStyleToHelpNavigator = InitMapping();

		/// <summary>
		/// Automatic and TableOfContents both map to TableOfContents, and TopicId maps to Topic rather than
		/// to TopicId. A style missing from this table makes Display throw KeyNotFoundException.
		/// </summary>
		private static Dictionary<HelpDisplayStyle, HelpNavigator> InitMapping()
		{
			return new Dictionary<HelpDisplayStyle, HelpNavigator>
			            	{
			            		{HelpDisplayStyle.AssociateIndex, HelpNavigator.AssociateIndex},
			            		{HelpDisplayStyle.Index, HelpNavigator.Index},
			            		{HelpDisplayStyle.KeywordIndex, HelpNavigator.KeywordIndex},
			            		{HelpDisplayStyle.Search, HelpNavigator.Find},
			            		{HelpDisplayStyle.TableOfContents, HelpNavigator.TableOfContents},
			            		{HelpDisplayStyle.TopicId, HelpNavigator.Topic},
			            		{HelpDisplayStyle.Topic, HelpNavigator.TopicId},
			            		{HelpDisplayStyle.Automatic, HelpNavigator.TableOfContents}
			            	};
		}

		/// <summary>
		/// Displays the help.
		/// </summary>
		/// <param name="parentWidget">The parent widget.</param>
		/// <param name="url">The URL to the help content.</param>
		public void DisplayHelp(Object parentWidget, String url)
		{
			// A parentWidget that is not a Control is passed on as null.
			Display(parentWidget as Control, url, HelpDisplayStyle.Automatic, null);
		}

		/// <summary>
		/// Displays the help.
		/// </summary>
		/// <param name="parentWidget">The parent widget.</param>
		/// <param name="url">The URL to the help content.</param>
		/// <param name="displayStyle">The help display style.</param>
		public void DisplayHelp(Object parentWidget, String url, HelpDisplayStyle displayStyle)
		{
			Display(parentWidget as Control, url, displayStyle, null);
		}

		/// <summary>
		/// Displays the help.
		/// </summary>
		/// <param name="parentWidget">The parent widget.</param>
		/// <param name="url">The URL to the help content.</param>
		/// <param name="displayStyle">The help display style.</param>
		/// <param name="parameter">Additional parameters.</param>
		public virtual void DisplayHelp(object parentWidget, string url, HelpDisplayStyle displayStyle, object parameter)
		{
			Display(parentWidget as Control, url, displayStyle, parameter);
		}

		private void Display(Control parentWidget, String url, HelpDisplayStyle displayStyle, object parameter)
		{
			HelpNavigator navigator = HelpDisplayStyleToHelpNavigator[displayStyle];
			// Automatic with a parameter becomes TopicId, so the parameter selects a topic. The two
			// shorter overloads pass null and therefore always open the table of contents.
			if ((displayStyle == HelpDisplayStyle.Automatic) && (parameter != null))
			{
				navigator = HelpNavigator.TopicId;
			}
			m_DisplayHelpFunc(parentWidget, url, navigator, parameter);
		}
	}
}
