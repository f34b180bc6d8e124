/*
 * Callbacks a graph net sends on each model change; GraphNet passes itself as sender and the
 * changed node or edge in the event arguments, only while RaiseEvents is true.
 */
namespace Vellalia.GraphModel.Core
{
    /// <summary>
    /// Indicator to listen for the model changes.
    /// </summary>
    public interface IGraphNetEventListener
    {
        void NodeAdded(object sender, GraphNetChangedEventArgs e);

        void ConnectionAdded(object sender, GraphNetChangedEventArgs e);

        void NodeRemoved(object sender, GraphNetChangedEventArgs e);

        void ConnectionRemoved(object sender, GraphNetChangedEventArgs e);

        /// <summary>
        /// Sent after an edge already in the net gets new endpoints; the edge stays in the edge
        /// list.
        /// </summary>
        void ConnectionReconnected(object sender, GraphNetChangedEventArgs e);
    }
}
