using System;
using System.Collections.Generic;
using System.ComponentModel;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Utilities;

namespace Ixvivex.DomainModel
{
  /// <summary>
  /// This class internally is used from the indexed domain type description 
  /// provider to determine a domain type with indexed properties.
  /// </summary>
  public class IndexedDomainTypeDescriptor : DomainTypeDescriptor
  {
    #region Construction

    public IndexedDomainTypeDescriptor(Type type, object instance,
          ICustomTypeDescriptor descriptor,
          IDictionary<Type, PropertyDescriptorCollection> cache, IPropertyDescriptorMergeStrategy mergeStrategy)
      : base(type, instance, descriptor, cache, mergeStrategy, null)
    {
    }

    #endregion	// Construction

    #region Methods

    protected override PropertyDescriptorCollection DoGetProperties(Attribute[] attributes)
    {
      PropertyDescriptorCollection descriptors = base.DoGetProperties(attributes);
      // Sorts the already-localized descriptors, then caches them again so the cache holds the
      // sorted order.
      descriptors = PropertyIndexHelper.SortByIndex(descriptors);
      UpdatePropertyDescriptorCache(descriptors);
      return descriptors;
    }

    #endregion // Methods
  }
}
