/*
 * Collects one extension configuration for a FluentPluginBuilder: the callback given to
 * AddExtension calls Extend, which builds the configuration from the plugin's id and the given
 * types.
 */
using System;

namespace Ixvivex.Core.Runtime.Plugin.Fluent {
	public class FluentExtensionBuilder {
		private readonly FluentPluginBuilder m_PluginBuilder;
		/// <summary>
		/// Stays null until Extend runs, so a callback that never calls Extend leaves it null when
		/// AddExtension registers it.
		/// </summary>
		public IExtensionConfiguration Extension { get; private set; }

		internal FluentExtensionBuilder(FluentPluginBuilder pluginBuilder) {
			m_PluginBuilder = pluginBuilder;
		}

		public void Extend(string pointId, Type interfaceType, Type classType) {
			// Each call replaces any earlier Extension. The id comes from CreateExtensionId, and
			// the class is recorded by its assembly-qualified name rather than as a Type.
			Extension = new ExtensionConfiguration(
				id: m_PluginBuilder.CreateExtensionId(interfaceType, classType),
				bundleId: m_PluginBuilder.PluginId,
				name: string.Empty,
				description: string.Empty,
				pointId: pointId,
				implementation: classType.AssemblyQualifiedName,
				filter: string.Empty
			);
		}
	}
}
