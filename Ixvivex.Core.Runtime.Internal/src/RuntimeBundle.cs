using Ixvivex.Core.Runtime.Common;

namespace Ixvivex.Core.Runtime.Internal {

	/// <summary>
	/// RuntimeBundle provides public identifiers for extension, extension-point and service identifiers.
	/// </summary>
	internal sealed class RuntimeBundle {

		/// <summary>
		/// Identifier under which the runtime's preference store is registered.
		/// </summary>
		public const string PreferenceStoreId = "ixvivex.core.runtime.internal.preferenceStore";
	}

}
