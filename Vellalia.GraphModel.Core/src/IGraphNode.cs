using System.Collections.Generic;

namespace Vellalia.GraphModel.Core
{
    /// <summary>
    /// This is a node of the net. Through Subnet it can hold a nested net of its own.
    /// </summary>
    public interface IGraphNode : IGraphElement
    {
        /// <summary>
        /// Gets or sets the subnet.
        /// </summary>
        /// <value>The subnet.</value>
        IGraphNet Subnet { get; set; }
        /// <summary>
        /// Gets the text.
        /// </summary>
        string Text { get; }
        /// <summary>
        /// Gets the compartments. Only <see cref="INodeCompartment"/> supported.
        /// </summary>
        IEnumerable<INodeCompartment> Compartments { get; }
    }
}
