using System;
using Ixvivex.Core.Runtime;

namespace Ixvivex.GraphMediator.UI.Internal
{
	/// <summary>
	/// Finds the editor configuration on the graphical editor point for a logical net, by the rule
	/// the editor factory uses: an exact type match wins over a registered base type or interface.
	/// </summary>
	internal static class GraphMediatorEditorConfigurations
	{
		public static GraphMediatorEditorConfiguration GetFor(IExtensionRegistry extensionRegistry, IGraphNet logicalNet)
		{
			if (logicalNet == null) { throw new ArgumentNullException("logicalNet"); }

			Type netType = logicalNet.GetType();
			GraphMediatorEditorConfiguration assignable = null;
			foreach (IExtension configurationExtension in extensionRegistry.GetExtensions(GraphMediatorUIConstants.GraphMediatorEditorPointId))
			{
				var config = configurationExtension.BuildConfigurationFromXml<GraphMediatorEditorConfiguration>();
				IExtension extension = extensionRegistry.GetExtension(config.LogicalNetId);
				if (!extension.HasImplementation)
				{ continue; }

				var type = Type.GetType(extension.Implementation);
				if (type == netType)
				{ return config; }

				if (assignable == null && type != null && type.IsAssignableFrom(netType))
				{ assignable = config; }
			}

			if (assignable == null)
			{ throw new ArgumentException("No graphical editor for net found."); }

			return assignable;
		}
	}
}
