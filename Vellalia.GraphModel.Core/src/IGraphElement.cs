namespace Vellalia.GraphModel.Core
{
    /// <summary>
    /// Common properties of every element of a graph.
    /// </summary>
    public interface IGraphElement
    {
        /// <summary>
        /// Gets the id.
        /// </summary>
        /// <value>the number to identify each graph element.</value>
        int Id { get; }
        /// <summary>
        /// Gets or sets the parent network.
        /// </summary>
        /// <value>The net this element belongs to.</value>
        IGraphNet Parent { get; set; }
    }
}
