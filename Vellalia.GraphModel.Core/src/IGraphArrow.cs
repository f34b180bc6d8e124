using System.Collections.Generic;

namespace Vellalia.GraphModel.Core
{
    /// <summary>
    /// This is a directed connection from FromNode to ToNode. The net sets both ends on connect and
    /// clears them on removal.
    /// </summary>
    public interface IGraphArrow : IGraphElement
    {
        /// <summary>
        /// Gets or sets the from node.
        /// </summary>
        IGraphNode FromNode { get; set; }
        /// <summary>
        /// Gets or sets the to node.
        /// </summary>
        IGraphNode ToNode { get; set; }
        /// <summary>
        /// Gets the compartments.
        /// </summary>
        IEnumerable<IArrowCompartment> Compartments { get; }
    }
}
