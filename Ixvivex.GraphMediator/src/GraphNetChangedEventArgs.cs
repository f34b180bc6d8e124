using System;

namespace Ixvivex.GraphMediator
{
	/// <summary>
	/// Event args for the graph net event listener.
	/// </summary>
	public class GraphNetChangedEventArgs : EventArgs
	{
		/// <summary>
		/// Both fields are readonly, so event args cannot change after a listener receives them.
		/// </summary>
		private readonly object m_Element;

		private readonly GraphNetChangedEventType m_ChangedEventType;

		/// <summary>
		/// Initializes a new instance of the <see cref="GraphNetChangedEventArgs"/> class.
		/// </summary>
		/// <param name="element">The element that got modified.</param>
		/// <param name="changedEventType">Type of the changed operation.</param>
		public GraphNetChangedEventArgs(object element, GraphNetChangedEventType changedEventType)
		{
			// A null element is accepted as is.
			m_Element = element;
			m_ChangedEventType = changedEventType;
		}

		/// <summary>
		/// Gets the element that got modified.
		/// </summary>
		public object Element
		{
			get { return m_Element; }
		}

		/// <summary>
		/// Gets the type of the changed operation.
		/// </summary>
		public GraphNetChangedEventType ChangedEventType
		{
			get { return m_ChangedEventType; }
		}
	}
}
