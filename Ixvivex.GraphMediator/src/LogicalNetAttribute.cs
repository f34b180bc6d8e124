using Ixvivex.Core.Runtime;

namespace Ixvivex.GraphMediator
{
	/// <summary>
	/// Provides an attribute for logical nets.
	/// </summary>
	public class LogicalNetAttribute : ExtensionAttribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="LogicalNetAttribute"/> class.
		/// </summary>
		/// <param name="id">The identifier.</param>
		/// <param name="bundleId">The identifier of the bundle.</param>
		/// <param name="implementation">Identifies the type of the implementation.</param>
		public LogicalNetAttribute(string id, string bundleId, System.Type implementation)
			: base(id, bundleId, GraphMediatorConstants.LogicalNetPointId, implementation)
		{
		}
	}
}
