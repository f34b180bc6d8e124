/*
 * An extending descriptor that sorts the base's property list with
 * PropertyIndexHelper.SortByIndex.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using Ixvivex.Core.Utilities;
using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.Core.Runtime {
	[Experimental("Needs review, together with PropertyIndexAttribute.")]
	public class IndexedExtendingTypeDescriptor : ExtendingTypeDescriptor {

		#region Constructor

		public IndexedExtendingTypeDescriptor(Type type, object instance, ICustomTypeDescriptor descriptor, IDictionary<Type, PropertyDescriptorCollection> cache, IPropertyDescriptorMergeStrategy mergeStrategy) 
			: base (type, instance, descriptor,cache, mergeStrategy) {}

		#endregion Constructor

		#region ExtendingTypeDescriptor OVERRIDES

		/// <summary>
		/// The base build has already cached the unsorted list. Storing the sorted one again means
		/// later unfiltered calls return it sorted, while GetProperties restores the prior entry
		/// after filtered calls.
		/// </summary>
		protected override PropertyDescriptorCollection DoGetProperties(Attribute[] attributes) {

			var descriptors = base.DoGetProperties(attributes);

			descriptors = PropertyIndexHelper.SortByIndex(descriptors);

			UpdatePropertyDescriptorCache(descriptors);
			return descriptors;
		}

		#endregion ExtendingTypeDescriptor OVERRIDES
	}
}
