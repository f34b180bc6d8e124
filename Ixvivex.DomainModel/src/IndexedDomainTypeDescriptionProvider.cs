using System.ComponentModel;
using System;

namespace Ixvivex.DomainModel
{
  /// <summary>
  /// This class provides ITypeDiscriptionProvider instance methods for this type and ITypeDiscriptor instances 
  /// for the type as well. The returned descriptors are always of the type IndexedDomainTypeDescriptor.
  /// </summary>
  public class IndexedDomainTypeDescriptionProvider : DomainTypeDescriptionProvider
  {
    #region Methods

    public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
    {
      // Passes no domain type, so the descriptor always resolves it from the DomainTypeAttribute.
      IndexedDomainTypeDescriptor indexedDomainDescriptor = new IndexedDomainTypeDescriptor(objectType, instance,
                                                                                BaseProvider.GetTypeDescriptor(objectType,
                                                                                                               instance),
                                                                                PropertyDescriptorCache, MergeStrategy);
      return indexedDomainDescriptor;
    }

    #endregion	// Methods
  }
}
