using Ixvivex.Core.Runtime;

namespace Ixvivex.GraphMediator.Configuration
{
	/// <summary>
	/// Attribute for graph element adapter instances.
	/// </summary>
	public class GraphElementAdapterAttribute : ExtensionAttribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="GraphElementAdapterAttribute"/> class.
		/// </summary>
		/// <param name="id">The identifier.</param>
		/// <param name="bundleId">The identifier of the bundle.</param>
		/// <param name="implementation">Identifies the type of the implementation.</param>
		public GraphElementAdapterAttribute(string id, string bundleId, System.Type implementation)
			: base(id, bundleId, GraphMediatorConstants.GraphElementAdapterPointId, implementation)
		{
		}
	}
}
