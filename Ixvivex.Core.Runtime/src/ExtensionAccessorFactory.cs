/*
 * Creates an ExtensionAccessor for an extension point. Every accessor shares the one registry
 * injected at construction. The Component attribute declares this class as the implementation of
 * IExtensionAccessorFactory.
 */
using System;
using Ixvivex.Core.Utilities;

namespace Ixvivex.Core.Runtime {

    [Component(typeof(IExtensionAccessorFactory), typeof(ExtensionAccessorFactory),
        "ixvivex.core.runtime.extensionAccessorFactory", "ixvivex.core.runtime")]
    [UsedImplicitly]
	public class ExtensionAccessorFactory : IExtensionAccessorFactory {
		#region Fields

		private readonly IExtensionRegistry m_ExtensionRegistry;

		#endregion Fields

		#region Constructor

		public ExtensionAccessorFactory(IExtensionRegistry extensionRegistry) {
			if (extensionRegistry == null) {
				throw new ArgumentNullException("extensionRegistry");
			}
			m_ExtensionRegistry = extensionRegistry;
		}

		#endregion Constructor

		public IExtensionAccessor CreateExtensionAccesor(string extensionPointId) {
			if (string.IsNullOrEmpty(extensionPointId)) {
				throw new ArgumentNullException("extensionPointId");
			}

			// A new accessor comes back on each call, so two accessors for the same point id do
			// not share their caches.
			return new ExtensionAccessor(extensionPointId, m_ExtensionRegistry);
		}
	}
}
