/*
 * Builds navigators from configurations registered as extensions. A caller passes either a
 * configuration id, resolved against a lazily loaded map of the configurations under the navigator
 * content configuration point, or a configuration object directly; both paths end in the same
 * method. There the configuration's implementation id is looked up in the extension registry to
 * get a type name, and a transient instance of that type is built and configured before it is
 * returned.
 */
using System.Collections.Generic;
using System.Globalization;
using Ixvivex.Core.Runtime;
using Ixvivex.UI.Navigator.Internal.Resources;

namespace Ixvivex.UI.Navigator.Internal
{
	/// <summary>
	/// Hands out instances of <i>INavigator</i> configured with a given <i>NavigatorConfiguration</i>.
	/// </summary>
	[Component(typeof(INavigatorFactory), typeof(NavigatorFactory), "ixvivex.ui.navigator.navigatorFactory", "ixvivex.ui.navigator.internal")]
	internal sealed class NavigatorFactory : INavigatorFactory
	{
		#region Fields

		private readonly IObjectBuilderService m_ObjectBuilderService;
		private readonly IExtensionRegistry m_ExtensionRegistry;

		private readonly ILogProvider m_LogProvider;

		/// <summary>
		/// Null until ConfigurationsById is first read, then kept for the factory's lifetime.
		/// </summary>
		private IDictionary<string, NavigatorConfiguration> m_ConfigurationsById;
		private ILog m_Log;

		#endregion

		public NavigatorFactory(IObjectBuilderService objectBuilder, IExtensionRegistry extensionRegistry, ILogProvider logProvider)
		{
			m_LogProvider = logProvider;
			m_ObjectBuilderService = objectBuilder;
			m_ExtensionRegistry = extensionRegistry;
		}

		private ILog Log
		{
			// The logger is created on first use and reused afterwards.
			get { return m_Log ?? (m_Log = m_LogProvider.GetLogger(GetType())); }
		}

		#region INavigatorFactory Members

		public INavigator CreateNavigator(string navigatorConfigurationId)
		{
			if (Log.IsDebugEnabled)
			{
				Log.DebugFormat(CultureInfo.InvariantCulture, @"Creating navigator from configuration '{0}'...", new object[] { navigatorConfigurationId });
			}

			NavigatorConfiguration configuration;
			// An unknown id throws PlatformConfigurationException naming the id instead of
			// returning null.
			if (!ConfigurationsById.TryGetValue(navigatorConfigurationId, out configuration))
			{
				throw new PlatformConfigurationException(string.Format(
					CultureInfo.InvariantCulture,
					Messages.CreateNavigatorConfigurationNotFound, navigatorConfigurationId));
			}

			return CreateNavigator(configuration);
		}

		public INavigator CreateNavigator(NavigatorConfiguration configuration)
		{
			string typeName = GetNavigatorTypeName(configuration.NavigatorImplementationId);
			if (Log.IsDebugEnabled)
			{
				Log.DebugFormat(CultureInfo.InvariantCulture, @"Creating navigator of type '{0}'...", new object[] { typeName });
			}

			INavigator navigator = m_ObjectBuilderService.BuildTransient<INavigator>(typeName);
			// Configure runs before the navigator is returned, so callers receive it ready to use.
			navigator.Configure(configuration);

			if (Log.IsDebugEnabled)
			{
				Log.DebugFormat(CultureInfo.InvariantCulture, @"Navigator successfully created and configured.");
			}
			return navigator;
		}

		#endregion

		private IDictionary<string, NavigatorConfiguration> ConfigurationsById
		{
			get
			{
				if (m_ConfigurationsById == null)
				{
					// Fetched once from the extension registry; later reads return the same
					// dictionary.
					var configurationSupplier = new ConfigurationSupplier<NavigatorConfiguration>(m_ExtensionRegistry);
					m_ConfigurationsById = configurationSupplier.Fetch(@"ixvivex.ui.navigator.contentConfigurationPoint");
				}
				return m_ConfigurationsById;
			}
		}

		/// <summary>
		/// Maps an extension id to its implementation type name; an unregistered id throws
		/// PlatformConfigurationException.
		/// </summary>
		private string GetNavigatorTypeName(string id)
		{
			IExtension extension;
			if (m_ExtensionRegistry.TryGetExtension(id, out extension))
			{
				return extension.Implementation;
			}
			throw new PlatformConfigurationException(string.Format(CultureInfo.InvariantCulture, Messages.GetNavigatorTypeNameTypeNotFound, id));
		}
	}
}
