using System;

namespace Ixvivex.GraphMediator
{
	/// <summary>
	/// A graph element that can be connected.
	/// </summary>
	public interface IGraphEdge : IGraphElement, ICloneable
	{
		/// <summary>
		/// Gets or sets the source node where the edge is starting from.
		/// </summary>
		IGraphNode FromNode { get; set; }

		/// <summary>
		/// Gets or sets the destination node where the edge is pointing to.
		/// </summary>
		IGraphNode ToNode { get; set; }
	}
}
