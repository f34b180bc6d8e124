using System;
using System.Collections.Generic;
using Vellalia.Core.Logging;

namespace Vellalia.GraphModel.Core
{
    /// <summary>
    /// Implements interface IGraphNet.
    /// </summary>
    /// <seealso cref="IGraphNet" />
    public class GraphNet : IGraphNet
    {
        /// <summary>
        /// The log
        /// </summary>
        private ILog m_Log;
        /// <summary>
        /// The identifier
        /// </summary>
        private int m_Id;
        /// <summary>
        /// The parent network
        /// </summary>
        private IGraphNet m_Parent;
        /// <summary>
        /// The graph model event listener
        /// </summary>
        private List<IGraphNetEventListener> m_GraphModelEventListener = new List<IGraphNetEventListener>();
        /// <summary>
        /// The nodes
        /// </summary>
        private List<IGraphNode> m_Nodes = new List<IGraphNode>();
        /// <summary>
        /// The edges
        /// </summary>
        private List<IGraphArrow> m_Edges = new List<IGraphArrow>();
        /// <summary>
        /// The raise events
        /// </summary>
        private bool m_RaiseEvents = true;

        /// <summary>
        /// The log is required because every listener notification writes a debug line through it,
        /// so a null log would only fail later, on the first change.
        /// </summary>
        public GraphNet(ILog log)
        {
            // Failing here keeps the Log property non-null for the lifetime of the net.
            this.m_Log = log ?? throw new ArgumentNullException(nameof(log));
        }

        /// <summary>
        /// The log message for all methods in this class.
        /// </summary>
        protected ILog Log
        {
            get { return m_Log; }
        }

        /// <summary>
        /// Adds a new listener to all model changes.
        /// </summary>
        /// <param name="listener">The new instance of class implementing <see cref="IGraphNetEventListener"/>.</param>
        /// <exception cref="ArgumentNullException">The object is null.</exception>
        public void RegisterEventListener(IGraphNetEventListener listener)
        {
            if (listener == null)
            {
                throw new ArgumentNullException(nameof(listener));
            }
            // Duplicates are not rejected, so a listener registered twice receives every
            // notification twice.
            m_GraphModelEventListener.Add(listener);
        }

        /// <summary>
        /// Removes a previous registered listener.
        /// </summary>
        /// <param name="listener">A previous registered class implementing <see cref="IGraphNetEventListener"/>.</param>
        /// <exception cref="ArgumentNullException">The object is null.</exception>
        /// <exception cref="ArgumentException">The object was not registered.</exception>
        public void UnregisterEventListener(IGraphNetEventListener listener)
        {
            if (listener == null)
            {
                throw new ArgumentNullException(nameof(listener));
            }
            // Only the first matching registration is removed; a listener added twice stays
            // registered once.
            if (m_GraphModelEventListener.Contains(listener))
            {
                m_GraphModelEventListener.Remove(listener);
            }
            else
            {
                throw new ArgumentException("Passed object is not a registered IGraphNetEventListener.");
            }
        }

        /// <summary>
        /// Gets the stored nodes in this graph.
        /// </summary>
        public IEnumerable<IGraphNode> Nodes
        {
            // The live list is returned, so callers see later additions and removals.
            get { return m_Nodes; }
        }

        /// <summary>
        /// Gets the stored edges in this graph.
        /// </summary>
        public IEnumerable<IGraphArrow> Edges
        {
            get { return m_Edges; }
        }

        /// <summary>
        /// Adds the node to this graph.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <exception cref="ArgumentNullException">Argument node is null.</exception>
        /// <exception cref="ArgumentException">Node already added.</exception>
        public virtual void AddNode(IGraphNode node)
        {
            if (node == null)
            {
                throw new ArgumentNullException(nameof(node));
            }
            // The null check above gives a precise exception; CanAddNode also rejects a node
            // already in the net, which ends in ArgumentException.
            if (CanAddNode(node))
            {
                m_Nodes.Add(node);
                // The node is stored before listeners run, so a listener already sees it in Nodes.
                if (RaiseEvents)
                {
                    NotifyGraphModelEventListener(ModelChangedActionType.NodeAdded, node);
                }
            }
            else
            {
                // Reached when the node is already in the net, or when a derived CanAddNode
                // refuses it.
                throw new ArgumentException("Wrong use of framework. Call CanAddNode(IGraphNode) before.");
            }
        }


        /// <summary>
        /// Notifies the graph model event listener.
        /// </summary>
        /// <param name="changedType">The data type for one model change.</param>
        /// <param name="affectedElement">The element which change was detected.</param>
        protected virtual void NotifyGraphModelEventListener(ModelChangedActionType changedType, IGraphElement affectedElement)
        {
            // Listeners are called in registration order. Registering or unregistering from inside
            // a callback changes the list during enumeration and makes the loop throw
            // InvalidOperationException.
            foreach (IGraphNetEventListener listener in m_GraphModelEventListener)
            {
                switch (changedType)
                {
                    case ModelChangedActionType.NodeAdded:
                        // One debug line is written per listener and change, before that listener
                        // is called.
                        Log.Debug<GraphNet>(string.Format("Call \"Node {0} added\" to listener \"{1}\".", affectedElement.Id, listener), null);
                        listener.NodeAdded(this, new GraphNetChangedEventArgs(affectedElement));
                        break;
                    case ModelChangedActionType.NodeRemoved:
                        Log.Debug<GraphNet>(string.Format("Call \"Node {0} removed\" to listener \"{1}\".", affectedElement.Id, listener), null);
                        listener.NodeRemoved(this, new GraphNetChangedEventArgs(affectedElement));
                        break;
                    case ModelChangedActionType.ConnectionAdded:
                        Log.Debug<GraphNet>(string.Format("Call \"Connection {0} added\" to listener \"{1}\".", affectedElement.Id, listener), null);
                        listener.ConnectionAdded(this, new GraphNetChangedEventArgs(affectedElement));
                        break;
                    case ModelChangedActionType.ConnectionRemoved:
                        Log.Debug<GraphNet>(string.Format("Call \"Connection {0} removed\" to listener \"{1}\".", affectedElement.Id, listener), null);
                        listener.ConnectionRemoved(this, new GraphNetChangedEventArgs(affectedElement));
                        break;
                    case ModelChangedActionType.ConnectionReconnected:
                        Log.Debug<GraphNet>(string.Format("Call \"Connection {0} reconnected\" to listener \"{1}\".", affectedElement.Id, listener), null);
                        listener.ConnectionReconnected(this, new GraphNetChangedEventArgs(affectedElement));
                        break;
                    default:
                        // The numeric value is logged, because a value outside the enum has no
                        // name.
                        throw new NotSupportedException(string.Format("Action type \"{0}\" not supported.", (int)changedType));
                }
            }
        }

        /// <summary>
        /// Removes the node.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <exception cref="ArgumentNullException">Argument node is null.</exception>
        /// <exception cref="ArgumentException">Node not found.</exception>
        public virtual void RemoveNode(IGraphNode node)
        {
            if (node == null)
            {
                throw new ArgumentNullException(nameof(node));
            }
            // CanRemoveNode is false for a node that was never added, which ends in
            // ArgumentException.
            if (CanRemoveNode(node))
            {
                // Only the node is removed; Edges and each arrow's FromNode and ToNode are left as
                // they are.
                m_Nodes.Remove(node);
                if (RaiseEvents)
                {
                    NotifyGraphModelEventListener(ModelChangedActionType.NodeRemoved, node);
                }
            }
            else
            {
                throw new ArgumentException("Wrong use of framework. Call CanRemoveNode(IGraphNode) before.");
            }
        }

        /// <summary>
        /// Determines whether this instance can add the specified node.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <returns>
        /// 	<c>true</c> if this instance [can add node] the specified node; otherwise, <c>false</c>.
        /// </returns>
        public virtual bool CanAddNode(IGraphNode node)
        {
            // Membership uses List.Contains, so duplicates are judged by the node's Equals.
            return (node != null) && (!m_Nodes.Contains(node));
        }

        /// <summary>
        /// Determines whether this instance can remove the specified node.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <returns>
        /// 	<c>true</c> if this instance [can remove node] the specified node; otherwise, <c>false</c>.
        /// </returns>
        public virtual bool CanRemoveNode(IGraphNode node)
        {
            return (node != null) && (m_Nodes.Contains(node));
        }

        /// <summary>
        /// Makes an edge from one node to another.
        /// </summary>
        /// <param name="sourceNode">The source node.</param>
        /// <param name="destinationNode">The destination node.</param>
        /// <param name="edge">The edge.</param>
        /// <exception cref="ArgumentException">One or both nodes were not added before.</exception>
        /// <exception cref="ArgumentNullException">One or all argument were null.</exception>
        public virtual void Connect(IGraphNode sourceNode, IGraphNode destinationNode, IGraphArrow edge)
        {
            if (sourceNode == null)
            {
                throw new ArgumentNullException(nameof(sourceNode));
            }
            if (destinationNode == null)
            {
                throw new ArgumentNullException(nameof(destinationNode));
            }
            if (edge == null)
            {
                throw new ArgumentNullException(nameof(edge));
            }
            // Both nodes must already be in the net. The same arrow is not checked against Edges,
            // so connecting it again adds it a second time.
            if (CanConnect(sourceNode, destinationNode, edge))
            {
                // The ends are set before the arrow is stored, so listeners see a complete
                // connection.
                edge.FromNode = sourceNode;
                edge.ToNode = destinationNode;
                m_Edges.Add(edge);
                if (RaiseEvents)
                {
                    NotifyGraphModelEventListener(ModelChangedActionType.ConnectionAdded, edge);
                }
            }
            else
            {
                throw new ArgumentException("Wrong use of framework. Call CanConnect(IGraphNode,IGraphNode,IGraphArrow) before.");
            }
        }


        /// <summary>
        /// Reconnect an edge from one node to another.
        /// </summary>
        /// <param name="sourceNode">The source node.</param>
        /// <param name="destinationNode">The destination node.</param>
        /// <param name="edge">The edge.</param>
        /// <exception cref="ArgumentException">One or both nodes were not added before.</exception>
        /// <exception cref="ArgumentNullException">One or all argument were null.</exception>
        public void Reconnect(IGraphNode sourceNode, IGraphNode destinationNode, IGraphArrow edge)
        {
            if (sourceNode == null)
            {
                throw new ArgumentNullException(nameof(sourceNode));
            }
            if (destinationNode == null)
            {
                throw new ArgumentNullException(nameof(destinationNode));
            }
            if (edge == null)
            {
                throw new ArgumentNullException(nameof(edge));
            }
            // The same rule as Connect applies; the arrow is not required to be in Edges and is
            // not added to it.
            if (CanConnect(sourceNode, destinationNode, edge))
            {
                // The arrow is changed in place, so the ConnectionReconnected event carries only
                // the new ends.
                edge.FromNode = sourceNode;
                edge.ToNode = destinationNode;
                if (RaiseEvents)
                {
                    NotifyGraphModelEventListener(ModelChangedActionType.ConnectionReconnected, edge);
                }
            }
            else
            {
                throw new ArgumentException("Wrong use of framework. Call CanConnect(IGraphNode,IGraphNode,IGraphArrow) before.");
            }
        }

        /// <summary>
        /// Determines whether can make an edge from one node to another node.
        /// </summary>
        /// <param name="sourceNode">The source node.</param>
        /// <param name="destinationNode">The destination node.</param>
        /// <param name="edge">The edge.</param>
        /// <returns>
        /// 	<c>true</c> if this instance [can connect] the specified source node; otherwise, <c>false</c>.
        /// </returns>
        public virtual bool CanConnect(IGraphNode sourceNode, IGraphNode destinationNode, IGraphArrow edge)
        {
            // Self-loops are allowed, because source and destination may be the same node.
            return (sourceNode != null) && (destinationNode != null) && (edge != null) && (m_Nodes.Contains(sourceNode)) && (m_Nodes.Contains(destinationNode));
        }

        /// <summary>
        /// Determines whether this instance can remove the specified edge.
        /// </summary>
        /// <param name="edge">The edge.</param>
        /// <returns>
        /// 	<c>true</c> if this instance can remove the specified edge; otherwise, <c>false</c>.
        /// </returns>
        public bool CanRemoveConnection(IGraphArrow edge)
        {
            return (edge != null) && (m_Edges.Contains(edge));
        }

        /// <summary>
        /// Removes the edge.
        /// </summary>
        /// <param name="edge">The edge.</param>
        /// <exception cref="ArgumentNullException">Argument edge is null.</exception>
        /// <exception cref="ArgumentException">Edge not found.</exception>
        public virtual void RemoveConnection(IGraphArrow edge)
        {
            if (edge == null)
            {
                throw new ArgumentNullException(nameof(edge));
            }
            if (CanRemoveConnection(edge))
            {
                // The ends are cleared after removal, so listeners receive an arrow with null
                // FromNode and ToNode.
                m_Edges.Remove(edge);
                edge.FromNode = null;
                edge.ToNode = null;
                if (RaiseEvents)
                {
                    NotifyGraphModelEventListener(ModelChangedActionType.ConnectionRemoved, edge);
                }
            }
            else
            {
                throw new ArgumentException("Wrong use of framework. Call CanRemoveConnection(IGraphArrow) before.");
            }
        }


        #region IGraphElement Members

        /// <summary>
        /// Gets the id.
        /// </summary>
        /// <value>the number to identify each graph element.</value>
        public int Id
        {
            // Nothing in this class assigns the identifier, so it stays at its default of zero.
            get { return m_Id; }
        }

        /// <summary>
        /// Gets or sets the parent network.
        /// </summary>
        /// <value>The net this graph belongs to.</value>
        public virtual IGraphNet Parent
        {
            get { return m_Parent; }
            set { m_Parent = value; }
        }

        #endregion

        /// <summary>
        /// Gets or sets a value indicating whether [raise events for the graph model].
        /// </summary>
        /// <value><c>true</c> if [raise events]; otherwise, <c>false</c>.</value>
        public bool RaiseEvents
        {
            // While false, the nets make changes without notifying listeners; setting it back to
            // true does not replay the skipped changes.
            get { return m_RaiseEvents; }
            set { m_RaiseEvents = value; }
        }

        /// <summary>
        /// Represents every action type while the model was changed in a graph net/ model.
        /// </summary>
        protected enum ModelChangedActionType
        {
            /// <summary>
            /// The node added
            /// </summary>
            NodeAdded,
            /// <summary>
            /// The node removed
            /// </summary>
            NodeRemoved,
            /// <summary>
            /// The connection added
            /// </summary>
            ConnectionAdded,
            /// <summary>
            /// The connection removed
            /// </summary>
            ConnectionRemoved,
            /// <summary>
            /// The connection reconnected
            /// </summary>
            ConnectionReconnected
        }
    }
}
