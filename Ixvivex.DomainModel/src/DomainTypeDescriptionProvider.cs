/*
 * Supplies DomainTypeDescriptor instances to the component model. Each descriptor wraps the
 * descriptor of the base provider and shares this provider's property descriptor cache and merge
 * strategy.
 */
using System;
using System.ComponentModel;
using Ixvivex.Core.Runtime;

namespace Ixvivex.DomainModel
{
  /// <summary>
  /// Summary description for DomainTypeDescriptionProvider.
  /// </summary>
  public class DomainTypeDescriptionProvider : ExtendingTypeDescriptionProvider
  {
    #region Construction

    /// <summary>
    /// Leaves the domain type null, so each descriptor looks up DomainTypeAttribute on the object
    /// type itself.
    /// </summary>
    public DomainTypeDescriptionProvider() {}

    public DomainTypeDescriptionProvider(Type domainType) : this()
    {
      m_DomainType = domainType;
    }
    #endregion	// Construction

    #region Methods

    public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
    {
      // A new descriptor is built on every call. The cache and merge strategy passed in are the
      // provider's own objects, shared by all the descriptors it returns.
      DomainTypeDescriptor typeDescriptor = new DomainTypeDescriptor(objectType, instance,
                                                                     BaseProvider.GetTypeDescriptor(objectType,
                                                                                                    instance),
                                                                     PropertyDescriptorCache, MergeStrategy,
                                                                     m_DomainType);
      return typeDescriptor;
    }

    #endregion	// Methods

    #region Fields

    private readonly Type m_DomainType;

    #endregion	// Fields

    #region Properties

    #endregion	// Properties
  }
}
