/*
 * Builds the property list for a type by merging TypeDescriptor properties from the type itself
 * (optionally) and all its interfaces. Each property passes through an IPropertyFilter that can
 * drop or replace it, and the extra properties are then appended. The result can be stored in a
 * per-type cache shared across instances. Subclasses choose the filter through the constructor
 * chain, which ends in the six-argument constructor.
 */
namespace Ixvivex.UI.WinForms.DataBinding
{
  #region Using Directives

  using System;
  using System.ComponentModel;

  using Core.Runtime;

  using Core.Utilities;

  #endregion

  public abstract class FilteringTypeDescriptor : CustomTypeDescriptor
  {
    /// <summary>
    /// Keeps every descriptor unchanged, and serves as the filter of the three-argument
    /// constructor.
    /// </summary>
    public class TrueFilter : IPropertyFilter
    {
      #region Implementation of IPropertyFilter

      public bool ApplyFilter(PropertyDescriptor input, out PropertyDescriptor output)
      {
        output = input;
        return true;
      }

      #endregion
    }

    private readonly IPropertyFilter m_Filter;
    private readonly PropertyDescriptor[] m_AdditionalProperties;
    private readonly Type m_Type;
    /// <summary>
    /// The key is the type alone, so a cached collection is returned whatever attributes later
    /// calls pass.
    /// </summary>
    private readonly ObjectCache<Type, PropertyDescriptorCollection> m_PropertyDescriptorCache;
    private readonly bool m_IgnoreClassProperties;

    protected FilteringTypeDescriptor(ICustomTypeDescriptor parent, Type type, bool ignoreClassProperties):
      this(parent, type, new TrueFilter(), null, ignoreClassProperties)
    {
    }

    protected FilteringTypeDescriptor(ICustomTypeDescriptor parent, Type type, IPropertyFilter filter, bool ignoreClassProperties):
      this(parent, type, filter, null, ignoreClassProperties)
    {
    }

    protected FilteringTypeDescriptor(
      ICustomTypeDescriptor parent,
      Type type,
      IPropertyFilter filter,
      PropertyDescriptor[] additionalProperties,
      bool ignoreClassProperties):
      this(parent, type, filter, additionalProperties, null, ignoreClassProperties)
    {
    }

    protected FilteringTypeDescriptor(
      ICustomTypeDescriptor parent,
      Type type, 
      IPropertyFilter filter,
      PropertyDescriptor[] additionalProperties, 
      ObjectCache<Type, PropertyDescriptorCollection> propertyCache,
      bool ignoreClassProperties)
      : base(parent)
    {
      m_Filter = filter;
      m_AdditionalProperties = additionalProperties;
      m_Type = type;
      m_PropertyDescriptorCache = propertyCache;
      m_IgnoreClassProperties = ignoreClassProperties;
    }

    public override PropertyDescriptorCollection GetProperties()
    {
      // A null attribute array means properties are not narrowed by attributes.
      return GetProperties(null);
    }

    public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
    {
      // A cache hit skips all filtering and returns the stored collection instance.
      if (m_PropertyDescriptorCache != null && m_PropertyDescriptorCache.ContainsKey(m_Type))
      {
        return m_PropertyDescriptorCache[m_Type];
      }

      PropertyDescriptorCollection collection = new PropertyDescriptorCollection(null);

      Type[] interfaces = m_Type.GetInterfaces();
      Type[] inheritedTypes;

      // Interfaces are always scanned, but the type itself only when it is an interface or class
      // properties are not ignored. For example, class Foo : IBar with the flag true lists only
      // IBar's properties, while false lists Foo's followed by IBar's.
      if (m_Type.IsInterface || !m_IgnoreClassProperties)
      {
        // The type comes first, so its properties win over same-named interface properties in the
        // check below.
        inheritedTypes = new Type[interfaces.Length + 1];
        inheritedTypes[0] = m_Type;
        for (int i = 0; i < interfaces.Length; i++)
        {
          inheritedTypes[i + 1] = interfaces[i];
        }
      }
      else
      {
        inheritedTypes = interfaces;
      }

      foreach (Type type in inheritedTypes)
      {
        foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(type, attributes))
        {
          PropertyDescriptor result;
          // The first descriptor with a given name is kept and later ones are skipped before
          // filtering. The name check uses the name of the original property.
          if (!collection.Contains(property) &&
              collection[property.Name] == null && 
              m_Filter.ApplyFilter(property, out result))
          {
            collection.Add(result);
          }
        }
      }
      // Extras are added as given, without filtering or name checks.
      if (m_AdditionalProperties != null)
      {
        foreach (PropertyDescriptor prop in m_AdditionalProperties)
        {
          collection.Add(prop);
        }
      }
      if (m_PropertyDescriptorCache != null)
      {
        // Stored after the build, so later calls for this type share the collection.
        m_PropertyDescriptorCache[m_Type] = collection;
      }
    return collection;
  }
 }
}
