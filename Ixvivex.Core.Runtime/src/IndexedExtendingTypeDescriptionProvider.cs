/*
 * Behaves like its base provider but returns IndexedExtendingTypeDescriptor, so property lists
 * come back ordered by index. It still uses the base's shared cache and merge strategy.
 */
using System;
using System.ComponentModel;
using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.Core.Runtime {
	[Experimental("Needs review, together with PropertyIndexAttribute.")]
	public class IndexedExtendingTypeDescriptionProvider : ExtendingTypeDescriptionProvider {
		public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance) {
			return
				new IndexedExtendingTypeDescriptor(
					objectType, instance, BaseProvider.GetTypeDescriptor(objectType, instance),
					PropertyDescriptorCache, MergeStrategy);
		}
	}
}
