using System.Collections.Generic;

using Ixvivex.Core.Runtime;
using Ixvivex.Core.Utilities;

namespace Ixvivex.GraphMediator
{
	/// <summary>
	/// Acts as netadapter interface in order to communicate with
	/// connection specific functionality within a managed net.
	/// </summary>
	public interface IGraphNet : IConfigurable<object>, System.IDisposable
	{
		/// <summary>
		/// Gets a value indicating if the net properties should behave like
		/// normal tree net properties where a node can only have one parent,
		/// or if the net supports multiple parents.
		/// </summary>
		bool HasUniqueConnections { get; }

		/// <summary>
		/// Gets the managed net.
		/// </summary>
		object ManagedNet { get; }

		/// <summary>
		/// Gets a read only collection of nodes.
		/// </summary>
		Ixvivex.Core.Utilities.IReadOnlyCollection<object> Nodes { get; }

		/// <summary>
		/// Gets a read only collection of edges.
		/// </summary>
		Ixvivex.Core.Utilities.IReadOnlyCollection<object> Edges { get; }

		/// <summary>
		/// Gets a collection of event listeners that are actually attached to the graph net.
		/// </summary>
		IEnumerable<IGraphNetEventListener> EventListeners { get; }

		/// <summary>
		/// Returns a value indicating if a graph net event listener is registered.
		/// </summary>
		/// <param name="listener">The listener to check.</param>
		/// <returns>Returns a value indicating if a graph net event listener is registered.</returns>
		bool IsEventListenerRegistered(IGraphNetEventListener listener);

		/// <summary>
		/// Adds a graph net event listener.
		/// </summary>
		/// <param name="listener">The listener to add.</param>
		void RegisterEventListener(IGraphNetEventListener listener);

		/// <summary>
		/// Removes a graph net event listener.
		/// </summary>
		/// <param name="listener">The listener to remove.</param>
		void UnregisterEventListener(IGraphNetEventListener listener);

		/// <summary>
		/// Gets or sets a value indicating if events should be raised.
		/// </summary>
		bool RaiseEvents { get; set; }

		/// <summary>
		/// Adds a node (element) without a connection to the graph net.
		/// </summary>
		/// <param name="node">The node to add.</param>
		/// <returns>
		/// If this method returns true, the added node is
		/// returned as result data.
		/// </returns>
		IEnumerable<object> AddNode(object node);

		/// <summary>
		/// Pre-Checks if a node can be added to the actual graph net.
		/// </summary>
		/// <returns>
		/// Returns the pre-check result.
		/// </returns>
		bool CanAddNode(object node, out string reason);

		/// <summary>
		/// Performs a connect operation between nodes or between nodes and edges.
		/// </summary>
		/// <param name="src">The src can either be a node or an edge within the net.</param>
		/// <param name="dest">The dest can either be a node or an edge within the net.</param>
		/// <param name="edge">The edge to connect with. Can be null if src/dest are nodes.</param>
		/// <returns>
		/// If this method returns true, the added connection is
		/// returned as result data.
		/// </returns>
		IEnumerable<object> Connect(object src, object dest, object edge);

		/// <summary>
		/// Pre-Checks if a connect operation can be performed between nodes or between nodes and edges.
		/// </summary>
		/// <param name="src">The src can either be a node or an edge within the net.</param>
		/// <param name="dest">The dest can either be a node or an edge within the net.</param>
		/// <param name="edge">The edge to connect with. Can be null if src/dest are nodes.</param>
		/// <param name="reason">The reason why the connection cannot be established.</param>
		bool CanConnect(object src, object dest, object edge, out string reason);

		/// <summary>
		/// Pre-Checks if a remove operation can be performed for the passed elements.
		/// </summary>
		/// <param name="elements">The elements to remove.</param>
		bool CanRemoveElements(IEnumerable<object> elements);

		/// <summary>
		/// Removes a node or an edge from the graph net.
		/// </summary>
		/// <param name="elements">The elements to remove.</param>
		void RemoveElements(IEnumerable<object> elements);

		/// <summary>
		/// Performs a "reconnect" operation between nodes or between nodes and edges.
		/// </summary>
		/// <param name="src">The src can either be a node or an edge within the net.</param>
		/// <param name="dest">The dest can either be a node or an edge within the net.</param>
		/// <param name="edge">The edge to connect with. Can be null if src/dest are nodes.</param>
		/// <returns>
		/// If this method returns true, the added connection is
		/// returned as result data.
		/// </returns>
		IEnumerable<object> Reconnect(object src, object dest, object edge);

		/// <summary>
		/// Pre-Checks if a reconnect operation can be performed between nodes or between
		/// nodes and edges.
		/// </summary>
		/// <param name="src">The src can either be a node or an edge within the net.</param>
		/// <param name="dest">The dest can either be a node or an edge within the net.</param>
		/// <param name="edge">The edge to connect with. Can be null if src/dest are nodes.</param>
		bool CanReconnect(object src, object dest, object edge);

		/// <summary>
		/// Pre-Checks if an extension object can be added to the graph net.
		/// </summary>
		/// <param name="extensionObject">The element to check if it can added.</param>
		/// <returns>
		/// If this method returns true, the symbol can be added to the graph.
		/// </returns>
		bool CanAddExtensionObject(object extensionObject);

		/// <summary>
		/// Adds an extension object to the graph net.
		/// </summary>
		/// <param name="extensionObject">The element to add.</param>
		/// <returns>
		/// If this method returns true, the added object
		/// is returned as result data.
		/// </returns>
		IEnumerable<object> AddExtensionObject(object extensionObject);
	}
}
