using System;

namespace Ixvivex.UI.Navigator.Internal
{
	/// <summary>
	/// Represents node change event.
	/// </summary>
	internal class NodeChangedEventArgs : EventArgs
	{
		/// <summary>
		/// Both values are set once at construction. Nothing here ties Item to Node.Content.
		/// </summary>
		private readonly NavigatorNode m_Node;
		private readonly object m_Item;

		internal NodeChangedEventArgs(NavigatorNode node, object item)
		{
			m_Node = node;
			m_Item = item;
		}

		/// <summary>
		/// Gets the node associated with this event.
		/// </summary>
		public NavigatorNode Node
		{
			get { return m_Node; }
		}

		/// <summary>
		/// Gets the content object attached to the <i>NavigatorNode</i>.
		/// </summary>
		public object Item
		{
			get { return m_Item; }
		}
	}
}
