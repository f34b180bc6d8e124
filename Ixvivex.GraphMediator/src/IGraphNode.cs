using System;
using System.ComponentModel;

namespace Ixvivex.GraphMediator
{
    /// <summary>
    /// Represents a node in a graphwith data.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public interface IGraphNode : IGraphElement, ICloneable
    {
        /// <summary>
        /// The text displayed in the node.
        /// </summary>
        string Text { get; set; }
    }
}
