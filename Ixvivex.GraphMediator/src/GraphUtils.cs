namespace Ixvivex.GraphMediator
{
	/// <summary>
	/// Utility class for general graph functionality.
	/// </summary>
	public static class GraphUtils
	{
		/// <summary>
		/// Visists all nodes of a tree of nodes.
		/// </summary>
		/// <param name="adapter">The adapter to visit the root node of.</param>
		/// <param name="visitorDelegate">The visitor delegate.</param>
		/// <param name="accumulator">Custom data, can be anything.</param>
		public static void TraverseNodes(IGraphNet adapter, VisitGraphElement visitorDelegate, object accumulator)
		{
			// Visits nodes in the order of the adapter's collection; the accumulator is handed
			// unchanged to every call so the visitor can collect into it.
			foreach (var graphElement in adapter.Nodes)
			{
				visitorDelegate.Invoke(graphElement, accumulator);
			}
		}

		/// <summary>
		/// Visists all edges of a tree of nodes.
		/// </summary>
		/// <param name="adapter">The adapter to visit the root node of.</param>
		/// <param name="visitorDelegate">The visitor delegate.</param>
		/// <param name="accumulator">Custom data, can be anything.</param>
		public static void TraverseEdges(IGraphNet adapter, VisitGraphElement visitorDelegate, object accumulator)
		{
			// Edges are visited apart from nodes; the adapter is not null-checked and a null
			// adapter throws here.
			foreach (var graphElement in adapter.Edges)
			{
				visitorDelegate.Invoke(graphElement, accumulator);
			}
		}
	}
}
