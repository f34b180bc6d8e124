using System.Collections.Generic;
namespace Vellalia.GraphModel.Core
{
    /// <summary>
    /// Represents the logic of a calculation graph or a path diagram
    /// </summary>
    public interface IGraphNet : IGraphElement
    {
        /// <summary>
        /// Registers the event listener.
        /// </summary>
        /// <remarks>New features: sends all graph model changes e.g. adding, removing a node or adding, removing or reconnecting edge.</remarks>
        /// <param name="listener">The new instance of class implementing <see cref="IGraphNetEventListener"/>.</param>
        void RegisterEventListener(IGraphNetEventListener listener);
        /// <summary>
        /// Unregisters the event listener.
        /// </summary>
        /// <param name="listener">A previous registered class imlements <see cref="IGraphNetEventListener"/>.</param>
        void UnregisterEventListener(IGraphNetEventListener listener);

        /// <summary>
        /// Gets or sets a value indicating whether events are generating.
        /// </summary>
        /// <value> <c>true</c> if [raise events]; otherwise, <c>false</c>.
        /// default is true</value>
        bool RaiseEvents
        {
            // When false, changes to the net raise no listener events.
            get;
            set;
        }
        #region Nodes

        /// <summary>
        /// Gets the nodes.
        /// </summary>
        /// <value>All graph nodes added to this net.</value>
        IEnumerable<IGraphNode> Nodes
        {
            // The net's own nodes only; nodes inside a node's Subnet are not included.
            get;
        }

        /// <summary>
        /// Adds the node.
        /// </summary>
        /// <param name="node">The new instance of class implementing <see cref="IGraphNode"/>.</param>
        void AddNode(IGraphNode node);

        /// <summary>
        /// Removes the node.
        /// </summary>
        /// <param name="node">The instance registered before.</param>
        void RemoveNode(IGraphNode node);

        /// <summary>
        /// Determines whether this instance can add the specified node.
        /// </summary>
        /// <param name="node">The new instance to check before adding to this graph net.</param>
        /// <returns>
        /// 	<c>true</c> if this instance [can add node] the specified node; otherwise, <c>false</c>.
        /// </returns>
        bool CanAddNode(IGraphNode node);

        /// <summary>
        /// Determines whether this instance can remove the specified node.
        /// </summary>
        /// <param name="node">The instance already added before to this graph net.</param>
        /// <returns>
        /// 	<c>true</c> if this instance [can remove node] the specified node; otherwise, <c>false</c>.
        /// </returns>
        bool CanRemoveNode(IGraphNode node);

        #endregion

        #region Edge (relations or link or connections)


        /// <summary>
        /// Gets the edges.
        /// </summary>
        /// <value>All relations between the nodes of this graph net.</value>
        IEnumerable<IGraphArrow> Edges
        {
            // The net's own arrows only. Each arrow is listed once for every time Connect accepted
            // it.
            get;
        }

        /// <summary>
        /// Connects two nodes.
        /// </summary>
        /// <param name="sourceNode">The source node.</param>
        /// <param name="destinationNode">The destination node.</param>
        /// <param name="edge">The new instance of <see cref="IGraphArrow"/>.</param>
        void Connect(IGraphNode sourceNode, IGraphNode destinationNode, IGraphArrow edge);

        /// <summary>
        /// Determines whether can connect the specified source node with the destination node via edge.
        /// </summary>
        /// <param name="sourceNode">The source node.</param>
        /// <param name="destinationNode">The destination node.</param>
        /// <param name="edge">The edge.</param>
        /// <returns>
        /// 	<c>true</c> if this instance [can connect] the specified source node; otherwise, <c>false</c>.
        /// </returns>
        bool CanConnect(IGraphNode sourceNode, IGraphNode destinationNode, IGraphArrow edge);

        /// <summary>
        /// Removes the connection stored in the edge.
        /// </summary>
        /// <param name="edge">The edge stored before to this graph net.</param>
        void RemoveConnection(IGraphArrow edge);

        /// <summary>
        /// Determines whether this instance can remove the specified edge.
        /// </summary>
        /// <param name="edge">The edge.</param>
        /// <returns>
        /// 	<c>true</c> if this instance can remove the specified edge; otherwise, <c>false</c>.
        /// </returns>
        bool CanRemoveConnection(IGraphArrow edge);

        /// <summary>
        /// Reconnect two nodes.
        /// </summary>
        /// <param name="sourceNode">The source node.</param>
        /// <param name="destinationNode">The destination node.</param>
        /// <param name="edge">The edge.</param>
        void Reconnect(IGraphNode sourceNode, IGraphNode destinationNode, IGraphArrow edge);

        #endregion
    }
}
