namespace Ixvivex.GraphMediator
{
    /// <summary>
    /// Interface toimplement by listener objects.
    /// </summary>
    public interface IGraphNetEventListener
    {
        /// <summary>
        /// A node has been added to a graph.
        /// </summary>
        /// <param name="sender">Outgoing node.</param>
        /// <param name="e">Event parameters.</param>
        void NodeAdded(object sender, GraphNetChangedEventArgs e);

        /// <summary>
        /// A connection has been added to a graph.
        /// </summary>
        /// <param name="sender">Outgoing node.</param>
        /// <param name="e">Event parameters.</param>
        void ConnectionAdded(object sender, GraphNetChangedEventArgs e);

        /// <summary>
        /// A node has been removed from a graph.
        /// </summary>
        /// <param name="sender">Outgoing node.</param>
        /// <param name="e">Event parameters.</param>
        void NodeRemoved(object sender, GraphNetChangedEventArgs e);

        /// <summary>
        /// A connection has been removed from a graph.
        /// </summary>
        /// <param name="sender">Outgoing node.</param>
        /// <param name="e">Event parameters.</param>
        void ConnectionRemoved(object sender, GraphNetChangedEventArgs e);

        /// <summary>
        /// A connection has been reconnected.
        /// </summary>
        /// <param name="sender">Outgoing node.</param>
        /// <param name="e">Event parameters.</param>
        void ConnectionReconnected(object sender, GraphNetChangedEventArgs e);

        /// <summary>
        /// An element has been modified.
        /// </summary>
        /// <param name="sender">Outgoing node.</param>
        /// <param name="e">Event parameters.</param>
        void ElementModified(object sender, GraphNetChangedEventArgs e);

        /// <summary>
        /// Some elements has been removed.
        /// </summary>
        /// <param name="sender">Outgoing node.</param>
        /// <param name="e">Event parameters.</param>
        void ElementsRemoved(object sender, GraphNetChangedEventArgs e);

        /// <summary>
        /// An extension object has been added.
        /// </summary>
        /// <param name="sender">Outgoing node.</param>
        /// <param name="e">Event parameters.</param>
        void ExtensionObjectAdded(object sender, GraphNetChangedEventArgs e);

        /// <summary>
        /// Process whatever miscellaneous actions remain on the stack.
        /// </summary>
        void ProcessStack();
    }
}
