/*
 * Starts fluent plugin setup by wrapping a plugin configuration in a FluentPluginBuilder, so
 * extensions can be added through chained calls.
 */
using Ixvivex.Core.Runtime.Plugin.Fluent;

namespace Ixvivex.Core.Runtime.Plugin {
	public static class Extensions {
		public static FluentPluginBuilder Configure(this IPluginConfiguration cfg) {
			return new FluentPluginBuilder(cfg);
		}
	}
}
