using Ixvivex.Core.Runtime;
using System;

namespace Ixvivex.GraphMediator.Configuration
{
	/// <summary>
	/// Attribute for logical object factory.
	/// </summary>
	public class LogicalObjectFactoryAttribute : ExtensionAttribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="LogicalObjectFactoryAttribute"/> class.
		/// </summary>
		/// <param name="id">The identifier.</param>
		/// <param name="bundleId">The identifier of the bundle.</param>
		/// <param name="implementation">Identifies the type of the implementation.</param>
		public LogicalObjectFactoryAttribute(string id, string bundleId, Type implementation)
			: base(id, bundleId, GraphMediatorConstants.LogicalObjectFactoryPointId, implementation)
		{
		}
	}
}
