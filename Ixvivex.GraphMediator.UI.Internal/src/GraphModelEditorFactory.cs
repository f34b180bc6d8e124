/*
 * Builds fully wired graph model editors from extension configuration. At construction it reads
 * each extension at the graphical editor point into a map keyed by configuration id, plus a second
 * map from the handled net type to that id. CreateGraphModelEditor picks a configuration for the
 * net's runtime type and builds the graphical object factory and the visual editor. It also
 * fetches the controller and document for the net, then cross-configures them with a new
 * GraphModelEditor before returning it.
 */
using System;
using System.Collections.Generic;
using Ixvivex.Core.Runtime;
using Ixvivex.UI;
using Ixvivex.UI.Workbench;
using Ixvivex.GraphMediator;
using Ixvivex.GraphMediator.UI.Internal.Resources;

namespace Ixvivex.GraphMediator.UI.Internal
{
	/// <summary>
	/// Factory for <see cref="IGraphModelEditor"/>s.
	/// </summary>
	[Component(typeof(IGraphModelEditorFactory), typeof(GraphModelEditorFactory),
		"ixvivex.graphMediator.ui.internal.graphMediatorEditorFactory", "ixvivex.graphMediator.ui.internal")]
	internal sealed class GraphModelEditorFactory : IGraphModelEditorFactory
	{
		#region Private Properties

		private ILog Log
		{
			// Creates the logger on first access and caches it in m_Log; later reads reuse the
			// cached logger.
			get { return m_Log ?? (m_Log = m_LogProvider.GetLogger(GetType())); }
		}

		#endregion
		
		#region Constructors

		public GraphModelEditorFactory(
			IExtensionRegistry extensionRegistry,
			IPartRegistry partRegistry,
			ILogProvider logProvider,
			IObjectBuilderService objectBuilderService,
			IGraphicalDocumentRepository graphicalDocumentRepository,
			IGraphicalControllerManager graphicalControllerManager)
		{
			if (graphicalDocumentRepository == null) { throw new ArgumentNullException("graphicalDocumentRepository"); }
			if (graphicalControllerManager == null) { throw new ArgumentNullException("graphicalControllerManager"); }
			
			m_ExtensionRegistry = extensionRegistry;
			m_PartRegistry = partRegistry;
			m_LogProvider = logProvider;
			m_ObjectBuilderService = objectBuilderService;
			m_GraphicalDocumentRepository = graphicalDocumentRepository;
			m_GraphicalControllerManager = graphicalControllerManager;
			
			// The caches are filled once here, so this factory does not see extensions registered
			// after construction.
			InitCache();
		}

		#endregion

		#region Private Methods

		private void InitCache()
		{
			foreach (IExtension configurationExtension in m_ExtensionRegistry.GetExtensions("ixvivex.graphMediator.ui.graphicalEditorPoint"))
			{
				var config = configurationExtension.BuildConfigurationFromXml<GraphMediatorEditorConfiguration>();
				// Dictionary.Add throws on a repeated configuration id, which aborts construction.
				m_GraphModelEditors.Add(config.Id, config);

				// LogicalNetId names another extension whose implementation type is the net type
				// this editor handles. A configuration whose extension has no implementation stays
				// in the id map but gets no type mapping.
				IExtension extension = m_ExtensionRegistry.GetExtension(config.LogicalNetId);
				if (extension.HasImplementation)
				{
					var type = Type.GetType(extension.Implementation);
					// When two configurations target the same net type, the first one read wins
					// and the later ones are only logged.
					if (m_GraphModelEditorsForType.ContainsKey(type))
					{
						if (Log.IsWarnEnabled)
						{
							Log.WarnFormat("Another GraphModelEditor (id = '{0}') for type '{1}' is already registered. Ignoring editor with id '{2}'.",
											m_GraphModelEditorsForType[type], type, config.Id);
						}
					}
					else
					{
						m_GraphModelEditorsForType.Add(type, config.Id);
					}
				}
			}
		}

		#endregion

		#region IGraphModelEditorFactory Members

		public IGraphModelEditor CreateGraphModelEditor(IGraphNet logicalNet)
		{
			// Throws ArgumentNullException for a null net and ArgumentException when no registered
			// type matches it.
			var configId = GetGraphModelEditorIdForLogicalNet(logicalNet);
			
			if (!m_GraphModelEditors.ContainsKey(configId))
			{ throw new InvalidOperationException("No graph model editor available for id '"+configId+"'"); }
			
			var config = m_GraphModelEditors[configId];

			ThrowOnInvalidId(config.GraphicalFactoryId, "GraphicalFactoryId must not be null or empty.");
			
			IGraphicalObjectFactory graphicalObjectFactory = m_ExtensionRegistry.GetExtension(config.GraphicalFactoryId)
			   										      .BuildTransient<IGraphicalObjectFactory>();

			// The controller and document are looked up per net from the manager and repository
			// rather than built here.
			var graphicalController = m_GraphicalControllerManager.Get(logicalNet);
			var graphicalDocument = m_GraphicalDocumentRepository.Get(logicalNet);

			ThrowOnInvalidId(config.GraphicalEditorId, "GraphicalControllerId must not be null or empty.");
			var visualEditor = BuildVisualEditor(config);

			// controller
			graphicalController.Configure(logicalNet);
			// The controller and the visual editor each hold a reference to the other, so both
			// sides are configured before the editor is assembled.
			graphicalController.Configure(visualEditor);

			// visual editor
			visualEditor.Configure(graphicalController);
			visualEditor.Configure(graphicalObjectFactory);
			visualEditor.Configure(graphicalDocument);

			// editor
			IGraphModelEditor editor = m_ObjectBuilderService.BuildTransient<IGraphModelEditor>(typeof(GraphModelEditor));
			// The new GraphModelEditor receives the same three objects, so its properties and
			// Show/Close reach the visual editor wired above.
			editor.Configure(graphicalController);
			editor.Configure(visualEditor);
			editor.Configure(graphicalObjectFactory);

			return editor;
		}

		#endregion
		
		private void ThrowOnInvalidId(string id, string message)
		{
			if (String.IsNullOrEmpty(id))
			{ throw new InvalidOperationException(message); }
		}
		
		private IGraphNetEditor BuildVisualEditor(GraphMediatorEditorConfiguration config)
		{
			try
			{
				// First tries the view of the registered view part with GraphicalEditorId, cast to
				// IGraphNetEditor. Any exception here, including a failed cast, falls back to
				// building the editor from the extension with the same id.
				return (IGraphNetEditor)m_PartRegistry.Get<IViewPart>(config.GraphicalEditorId).View;
			}
			catch (Exception ex)
			{
				Log.Warn("Failed to build visual editor as view.", ex);

				try
				{
					return m_ExtensionRegistry
								.GetExtension(config.GraphicalEditorId)
								.BuildTransient<IGraphNetEditor>();
				}
				catch (Exception e)
				{
					string msg = string.Format("Failed to find extension {0}", config.GraphicalEditorId);
					Log.Error(msg, e);
					// If the fallback also fails, the error is logged and the fallback's exception
					// is rethrown with its stack intact; the first failure was only logged as a
					// warning.
					throw;
				}
			}
		}

		private string GetGraphModelEditorIdForLogicalNet(IGraphNet net)
		{
			if (net == null) { throw new ArgumentNullException("net"); }
			
			Type netType = net.GetType();
			// An exact match on the runtime type wins. For example, with BaseNet and DerivedNet
			// both registered, a DerivedNet instance gets DerivedNet's editor.
			if (m_GraphModelEditorsForType.ContainsKey(netType))
			{ return m_GraphModelEditorsForType[netType]; }
			
			// Otherwise the first registered type the net is assignable to is used, in dictionary
			// enumeration order. With several matching base types or interfaces, the choice is not
			// ranked by closeness.
			foreach (KeyValuePair<Type, string> keyValuePair in m_GraphModelEditorsForType)
			{
				if (keyValuePair.Key.IsAssignableFrom(netType))
				{
					return keyValuePair.Value;
				}
			}
			
			throw new ArgumentException("No graphical editor for net found.");
		}
		
		#region Private Fields
		
		private readonly IExtensionRegistry m_ExtensionRegistry;
		private readonly IPartRegistry m_PartRegistry;
		private readonly ILogProvider m_LogProvider;
		private readonly IObjectBuilderService m_ObjectBuilderService;
		private readonly IGraphicalDocumentRepository m_GraphicalDocumentRepository;
		private readonly IGraphicalControllerManager m_GraphicalControllerManager;
		private ILog m_Log;

		private readonly IDictionary<string, GraphMediatorEditorConfiguration> m_GraphModelEditors = new Dictionary<string, GraphMediatorEditorConfiguration>();
		private readonly IDictionary<Type, string> m_GraphModelEditorsForType = new Dictionary<Type, string>();

		#endregion
	}
}
