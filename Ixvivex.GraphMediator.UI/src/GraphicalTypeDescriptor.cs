namespace Ixvivex.GraphMediator.UI
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;

  public class GraphicalTypeDescriptor : CustomTypeDescriptor
  {
    private readonly GraphicalTypeDescriptorCache m_Cache;

    public GraphicalTypeDescriptor(GraphicalTypeDescriptorCache cache)
    {
      m_Cache = cache;
    }

    /// <summary>
    /// Merged collections are cached per attribute filter, so later requests with an equal filter
    /// return the same collection instance.
    /// </summary>
    public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
    {
      PropertyDescriptorCollection properties;

      if (m_Cache.TryGetMergedProperties(attributes, out properties) == false)
      {
        properties = new PropertyDescriptorCollection(null);

        // Shape properties are added first, so on a name clash the shape's property wins and the
        // logical one is dropped.
        AddProperties(attributes, m_Cache.GraphicalObjectPropertyDescriptors, properties, false);
        AddProperties(attributes, m_Cache.LogicalObjectPropertyDescriptors, properties, true);

        m_Cache.MergedProperties.Add(new MergedPropertyCollectionCacheItem(attributes, properties));
      }

      return properties;
    }

    /// <summary>
    /// Adds the properties.
    /// </summary>
    /// <param name="attributes">The attributes.</param>
    /// <param name="potentialPropertyDescriptors">The potential property descriptors.</param>
    /// <param name="targetDescriptorCollection">The target descriptor collection.</param>
    /// <param name="isLogicalObject">if set to <c>true</c> [is logical object].</param>
    protected static void AddProperties(
      Attribute[] attributes,
      IEnumerable<PropertyDescriptorCollection> potentialPropertyDescriptors,
      PropertyDescriptorCollection targetDescriptorCollection,
      bool isLogicalObject)
    {
      // An empty filter yields no properties at all, not every property.
      if (attributes.Length < 1)
      {
        return;
      }

      foreach (var descriptorCollection in potentialPropertyDescriptors)
      {
        // A descriptor is taken if it carries any one of the filter attributes.
        foreach (PropertyDescriptor propertyDescriptor in descriptorCollection)
        {
          foreach (var attribute in attributes)
          {
            if (propertyDescriptor.Attributes.Contains(attribute))
            {
              CollectPropertyDescriptors(propertyDescriptor, targetDescriptorCollection, isLogicalObject);
              break;
            }
          }
        }
      }
    }

    private static void CollectPropertyDescriptors(
      PropertyDescriptor propertyDescriptor,
      PropertyDescriptorCollection targetCollection,
      bool isLogicalObject)
    {
      // Test, if there is already an according descriptor, if so we merge the attributes
      if (targetCollection.Contains(propertyDescriptor))
      {
        // Any descriptor already in the target was added as an
        // AttributesMergeablePropertyDescriptor, so this cast holds.
        var collectionDescriptor = (AttributesMergeablePropertyDescriptor)targetCollection[targetCollection.IndexOf(propertyDescriptor)];
        var attributes = new Attribute[propertyDescriptor.Attributes.Count];
        propertyDescriptor.Attributes.CopyTo(attributes, 0);
        collectionDescriptor.MergeAttributes(attributes);
        return;
      }

      // ... if there is already a descriptor with this name, we dont need to add this one, since
      // we would override previous values
      if (targetCollection[propertyDescriptor.Name] == null)
      {
        targetCollection.Add(new AttributesMergeablePropertyDescriptor(propertyDescriptor, isLogicalObject));
      }
    }
  }
}
