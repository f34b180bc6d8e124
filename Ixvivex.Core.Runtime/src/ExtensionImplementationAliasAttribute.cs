/*
 * An extension attribute fixed to the alias point that the class itself declares with
 * ExtensionPoint. Callers supply only the id, the bundle id and the implementation type, and the
 * implementation must not be null.
 */
using System;

namespace Ixvivex.Core.Runtime {
	[ExtensionPoint("ixvivex.core.runtime.extensionImplementationAlias", "ixvivex.core.runtime")]
	[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
	public sealed class ExtensionImplementationAliasAttribute : ExtensionAttribute {
		public ExtensionImplementationAliasAttribute(string id, string bundleId, Type implementation) 
			: base (id, bundleId, "ixvivex.core.runtime.extensionImplementationAlias", implementation ) {}
	}
}
