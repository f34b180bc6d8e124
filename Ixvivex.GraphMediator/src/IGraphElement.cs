using System;

namespace Ixvivex.GraphMediator
{
	/// <summary>
	/// A graph element can either be a node or an edge.
	/// </summary>
	public interface IGraphElement : ICloneable
	{
		/// <summary>
		/// Gets an identifier for the element.
		/// </summary>
		int Id { get; }

		/// <summary>
		/// Gets or sets the parent of the element. The meaning of the parent depends on the graph
		/// structure that is used by the logical net. In a typical tree structure it will point
		/// to the next element passed
		/// </summary>
		object Parent { get; set; }
	}
}
