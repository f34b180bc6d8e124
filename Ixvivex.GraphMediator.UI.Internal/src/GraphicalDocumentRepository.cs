using System;
using System.Collections.Generic;
using Ixvivex.Core.Runtime;

namespace Ixvivex.GraphMediator.UI.Internal
{
	/// <summary>
	/// Keeps one graphical document per logical net, resolved on the first request by the document
	/// resolver of the net's editor configuration with that configuration's object factory.
	/// </summary>
	[Component(typeof(IGraphicalDocumentRepository), typeof(GraphicalDocumentRepository),
		"ixvivex.graphMediator.ui.internal.graphicalDocumentRepository", "ixvivex.graphMediator.ui.internal")]
	internal sealed class GraphicalDocumentRepository : IGraphicalDocumentRepository
	{
		public GraphicalDocumentRepository(IExtensionRegistry extensionRegistry)
		{
			m_ExtensionRegistry = extensionRegistry;
		}

		#region IGraphicalDocumentRepository Members

		public IGraphicalDocument Get(IGraphNet logicalNet)
		{
			IGraphicalDocument document;
			if (!m_Documents.TryGetValue(logicalNet, out document))
			{
				var config = GraphMediatorEditorConfigurations.GetFor(m_ExtensionRegistry, logicalNet);
				// A configuration without a resolver gets the null resolver, so the net has no document.
				string resolverId = String.IsNullOrEmpty(config.GraphicalDocumentResolverId)
					? GraphMediatorUIConstants.NullGraphicalDocumentResolverId
					: config.GraphicalDocumentResolverId;
				var resolver = m_ExtensionRegistry.GetExtension(resolverId).BuildTransient<IGraphicalDocumentResolver>();
				var graphicalObjectFactory = m_ExtensionRegistry.GetExtension(config.GraphicalFactoryId).BuildTransient<IGraphicalObjectFactory>();

				document = resolver.ResolveGraphicalDocument(logicalNet, graphicalObjectFactory);
				m_Documents.Add(logicalNet, document);
			}

			return document;
		}

		#endregion

		#region Private Fields

		private readonly IExtensionRegistry m_ExtensionRegistry;
		private readonly IDictionary<IGraphNet, IGraphicalDocument> m_Documents = new Dictionary<IGraphNet, IGraphicalDocument>();

		#endregion
	}
}
