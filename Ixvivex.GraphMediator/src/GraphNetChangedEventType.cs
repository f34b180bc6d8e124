namespace Ixvivex.GraphMediator
{
	/// <summary>
	/// Used to determine what kind of changes occured within the graph net.
	/// </summary>
	public enum GraphNetChangedEventType
	{
		/// <summary>
		/// Unknown modification.
		/// </summary>
		Unknown = 0,

		/// <summary>
		/// A new node has been added to the graph.
		/// </summary>
		NodeAdded = 1,

		/// <summary>
		/// A new connection has been added to the graph.
		/// </summary>
		ConnectionAdded = 2,

		/// <summary>
		/// A new connection has been reconnected.
		/// </summary>
		ConnectionReconnected = 3,

		/// <summary>
		/// An element within the graph has been modified.
		/// </summary>
		ElementModified = 4,

		/// <summary>
		/// Elements has been removed to the net.
		/// </summary>
		ElementsRemoved = 5,

		/// <summary>
		/// An extension object has been added to the net.
		/// </summary>
		ExtensionObjectAdded = 6
	}
}
