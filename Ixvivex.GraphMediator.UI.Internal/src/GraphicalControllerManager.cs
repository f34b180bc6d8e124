/*
 * Hands out one graphical controller per logical net and caches it. The first Get for a net looks
 * up the net's editor configuration, builds a transient controller from its controller id and
 * stores it, so later requests for the same net return that same controller.
 */
using System.Collections.Generic;
using Ixvivex.Core.Runtime;

namespace Ixvivex.GraphMediator.UI.Internal
{
	/// <summary>
	/// Keeps one graphical controller per logical net, built from the controller id of the net's
	/// editor configuration on the first request.
	/// </summary>
	[Component(typeof(IGraphicalControllerManager), typeof(GraphicalControllerManager),
		"ixvivex.graphMediator.ui.internal.graphicalControllerManager", "ixvivex.graphMediator.ui.internal")]
	internal sealed class GraphicalControllerManager : IGraphicalControllerManager
	{
		public GraphicalControllerManager(IExtensionRegistry extensionRegistry)
		{
			m_ExtensionRegistry = extensionRegistry;
		}

		#region IGraphicalControllerManager Members

		public IGraphicalController Get(IGraphNet logicalNet)
		{
			IGraphicalController controller;
			// The cache is keyed by the net with the dictionary's default comparer. If GetFor or
			// the build throws, Add is never reached, so nothing is cached for that net.
			if (!m_Controllers.TryGetValue(logicalNet, out controller))
			{
				var config = GraphMediatorEditorConfigurations.GetFor(m_ExtensionRegistry, logicalNet);
				controller = m_ExtensionRegistry.GetExtension(config.GraphicalControllerId).BuildTransient<IGraphicalController>();
				m_Controllers.Add(logicalNet, controller);
			}

			return controller;
		}

		#endregion

		#region Private Fields

		private readonly IExtensionRegistry m_ExtensionRegistry;
		private readonly IDictionary<IGraphNet, IGraphicalController> m_Controllers = new Dictionary<IGraphNet, IGraphicalController>();

		#endregion
	}
}
