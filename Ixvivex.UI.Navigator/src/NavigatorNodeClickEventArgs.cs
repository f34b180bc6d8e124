using System;

namespace Ixvivex.UI.Navigator
{
	/// <summary>Event argument indicating that a navigator node was clicked.</summary>
	public class NavigatorNodeClickEventArgs : EventArgs
	{
		#region Fields
		/// <summary>
		/// Holds the content object of the clicked node, not the tree node itself.
		/// </summary>
		private readonly object m_Tag;
		#endregion

		#region Constructors
		/// <summary>Initializes an instance of the <see cref="NavigatorNodeClickEventArgs"/> class.</summary>
		/// <param name="tag">The tag.</param>
		public NavigatorNodeClickEventArgs(object tag)
		{
			// The tag is stored as given; null is accepted.
			m_Tag = tag;
		}
		#endregion

		#region Properties
		/// <summary>Gets the tag.</summary>
		public object Tag
		{
			get { return m_Tag; }
		}
		#endregion
	}
}
