using System;

namespace Ixvivex.Core.Runtime.Preference {

	/// <summary>
	/// Registers a preference store implementation as an extension.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
	public sealed class PreferenceStoreAttribute : ExtensionAttribute {
		/// <summary>
		/// Every store is registered under the same fixed extension point id.
		/// </summary>
		public PreferenceStoreAttribute(string id, string bundleId, Type implementation)
			: base(id, bundleId, "ixvivex.core.runtime.preference.stores", implementation) {
		}
	}
}
