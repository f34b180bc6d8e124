/*
 * Holds the property descriptor collections of a graphical type and of a logical type, each
 * extended with the collections of every interface the type implements. It also keeps a list of
 * already merged results, each tied to the attribute filter that produced it.
 */
namespace Ixvivex.GraphMediator.UI
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;

  public class GraphicalTypeDescriptorCache
  {
    public readonly IEnumerable<PropertyDescriptorCollection> GraphicalObjectPropertyDescriptors;

    public readonly IEnumerable<PropertyDescriptorCollection> LogicalObjectPropertyDescriptors;

    public readonly IList<MergedPropertyCollectionCacheItem> MergedProperties =
      new List<MergedPropertyCollectionCacheItem>();

    public GraphicalTypeDescriptorCache(Type graphicalType, Type logicalType)
    {
      GraphicalObjectPropertyDescriptors = GetAllPropertyDescriptorCollections(graphicalType);
      LogicalObjectPropertyDescriptors = GetAllPropertyDescriptorCollections(logicalType);
    }

    /// <summary>
    /// Linear search for a cached filter that is equal element by element in the same order. [A, B]
    /// matches [A, B] but not [B, A], which ends up cached as a separate entry.
    /// </summary>
    public bool TryGetMergedProperties(Attribute[] attributes, out PropertyDescriptorCollection properties)
    {
      properties = null;
      foreach (var item in MergedProperties)
      {
        if (attributes.Length == item.Attributes.Length)
        {
          var matches = true;
          for (var i = 0; i < attributes.Length; i++)
          {
            var attribute = attributes[i];
            var cachedAttribute = item.Attributes[i];
            if (Equals(attribute, cachedAttribute) == false)
            {
              matches = false;
              break;
            }
          }

          if (matches)
          {
            properties = item.PropertyCollection;
            return true;
          }
        }
      }

      return false;
    }

    private static IEnumerable<PropertyDescriptorCollection> GetAllPropertyDescriptorCollections(Type type)
    {
      var collections = new List<PropertyDescriptorCollection>();

      // The type's own properties come first, then one collection for each implemented interface.
      collections.Add(TypeDescriptor.GetProperties(type));
      foreach (var interfaceType in type.GetInterfaces())
      {
        collections.Add(TypeDescriptor.GetProperties(interfaceType));
      }

      return collections;
    }
  }
}
