using Ixvivex.Core.Runtime;

namespace Ixvivex.GraphMediator.Configuration
{
	/// <summary>
	/// Attribute for graph net adapter instances.
	/// </summary>
	public class GraphNetAdapterAttribute : ExtensionAttribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="GraphNetAdapterAttribute"/> class.
		/// </summary>
		/// <param name="id">The identifier.</param>
		/// <param name="bundleId">The identifier of the bundle.</param>
		/// <param name="implementation">Identifies the type of the implementation.</param>
		public GraphNetAdapterAttribute(string id, string bundleId, System.Type implementation)
			: base(id, bundleId, GraphMediatorConstants.GraphNetAdapterPointId, implementation)
		{
		}
	}
}
