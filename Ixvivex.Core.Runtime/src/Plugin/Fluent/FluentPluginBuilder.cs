/*
 * Adds extensions to a plugin configuration through chained calls. Each method builds an extension
 * configuration, hands it to the wrapped configuration's AddExtension and returns the same
 * builder, so calls can be strung together.
 */
using System;

namespace Ixvivex.Core.Runtime.Plugin.Fluent {
	public class FluentPluginBuilder {
		private readonly IPluginConfiguration m_Cfg;

		public FluentPluginBuilder(IPluginConfiguration cfg) {
			m_Cfg = cfg;
		}

		public string PluginId { get { return m_Cfg.PluginId; } }

		public FluentPluginBuilder AddExtension(Action<FluentExtensionBuilder> configure) {
			var builder = new FluentExtensionBuilder(this);

			// The callback runs to completion before registration, so whatever Extension holds
			// once it returns is what gets added.
			configure(builder);

			m_Cfg.AddExtension(builder.Extension);
			return this;
		}

		public FluentPluginBuilder UseComponent<TInterface, TClass>() {
			var interfaceType = typeof(TClass);
			var classType = typeof(TInterface);

			var extensionId = CreateExtensionId(classType, interfaceType);
			var pluginId = m_Cfg.PluginId;

			var extensionAttribute = new ComponentAttribute(classType, interfaceType, extensionId, pluginId);

			var cfg = new ExtensionConfiguration(extensionAttribute);

			m_Cfg.AddExtension(cfg);
			return this;
		}

		/// <summary>
		/// Pairs the class's full name with the interface's short name; for example, class My.Impl
		/// and interface IFoo give "My.Impl (IFoo)".
		/// </summary>
		public string CreateExtensionId(Type interfaceType, Type classType) {
			return classType.FullName + " (" + interfaceType.Name + ")";
		}
	}
}
