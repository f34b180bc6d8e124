/*
 * Builds property descriptors for domain objects by wrapping every property that the base
 * descriptor reports in a LocalizableDomainPropertyDescriptor. Each wrapper is tied to the domain
 * type and, when one is registered, to the globalization service. The domain type either comes
 * from the constructor or is found lazily through DomainTypeAttribute on the object type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Globalization;
using Ixvivex.Core.Utilities;
using Ixvivex.DomainModel.Localization;

namespace Ixvivex.DomainModel
{
  /// <summary>
  /// Provide The IDomainObject interface.
  /// </summary>
  public class DomainTypeDescriptor : ExtendingTypeDescriptor
  {
    #region Construction

    public DomainTypeDescriptor(Type type, object instance,
      ICustomTypeDescriptor descriptor,
      IDictionary<Type, PropertyDescriptorCollection> cache, IPropertyDescriptorMergeStrategy mergeStrategy, Type domainType)
      : base(type, instance, descriptor, cache, mergeStrategy)
    {
      // Sets the merge decision on the strategy object that was passed in, so every user of that
      // shared strategy now prefers new descriptors.
      mergeStrategy.MergeDecision = PropertyDescriptorMergeDecision.PreferNew;
      m_DomainType = domainType;
      m_GlobalizationService = null;
      // With no service registry, the globalization service stays null and is passed to the
      // wrappers as null.
      if (ServiceRegistry.Instance != null)
      {
        m_GlobalizationService = ServiceRegistry.Instance.GetService<IGlobalizationService>();
      }
    }

    #endregion	// Construction

    #region Methods

    protected override PropertyDescriptorCollection DoGetProperties(Attribute[] attributes)
    {
      // The attribute lookup runs only while the domain type is unknown. Once found, the type is
      // kept in the field, so later calls skip the lookup.
      if (m_DomainType == null)
      {
        DomainTypeAttribute attri;
        if (Utils.TryGetCustomAttribute(ObjectType, out attri, true))
        {
          m_DomainType = attri.DomainType;
        }
        else
        {
          // A type without DomainTypeAttribute gets an empty collection, and the cache is not
          // updated.
          return PropertyDescriptorCollection.Empty;
        }
      }

      PropertyDescriptorCollection descriptors = base.DoGetProperties(attributes);

      PropertyDescriptorCollection descriptorsCollection = new PropertyDescriptorCollection(null);

      foreach (PropertyDescriptor descriptor in descriptors)
      {
        descriptorsCollection.Add(new LocalizableDomainPropertyDescriptor(descriptor, m_DomainType, m_GlobalizationService));
      }

      // The cache receives the wrapped descriptors, not the raw ones from the base.
      UpdatePropertyDescriptorCache(descriptorsCollection);
      return descriptorsCollection;
    }

    #endregion	// Methods

    #region Fields

    /// <summary>
    /// Not readonly, because DoGetProperties fills it in lazily.
    /// </summary>
    private Type m_DomainType;

    private readonly IGlobalizationService m_GlobalizationService;

    #endregion	// Fields

    #region Properties

    #endregion	// Properties
  }
}
