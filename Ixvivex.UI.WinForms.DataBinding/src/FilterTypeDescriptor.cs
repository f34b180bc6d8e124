/*
 * Specializes FilteringTypeDescriptor by always wrapping the given IFilter<PropertyDescriptor>
 * configuration in a new ConfigurablePropertyFilter. Simple filters can therefore decide which
 * properties are listed and supply replacement descriptors. The overloads differ only in which of
 * filter configuration, additional properties and property cache they receive. Any omitted
 * argument becomes null, or for the configuration the default one.
 */
namespace Ixvivex.UI.WinForms.DataBinding
{
  #region Using Directives

  using System;
  using System.ComponentModel;

  using Core.Runtime.Filters;

  using Core.Utilities;

  #endregion

  public class FilterTypeDescriptor : FilteringTypeDescriptor
  {
    #region Constructors

    /// <summary>
    /// With no configuration, the ConfigurablePropertyFilter starts from AlwaysTrueFilter. Every
    /// property that survives the name deduplication is listed, with no extras and no caching.
    /// </summary>
    public FilterTypeDescriptor(ICustomTypeDescriptor parent, Type objectType, bool ignoreClassProperties) :
      base(parent, objectType, 
      new ConfigurablePropertyFilter(), null, ignoreClassProperties)
    {
    }

    /// <summary>
    /// With a cache, the first GetProperties call for objectType stores its collection. Later calls
    /// for that type return it from any descriptor that shares the cache.
    /// </summary>
    public FilterTypeDescriptor(
      ICustomTypeDescriptor parent, 
      Type objectType, 
      ObjectCache<Type, PropertyDescriptorCollection> propertyCache, 
      bool ignoreClassProperties) : 
      base(parent, objectType, 
      new ConfigurablePropertyFilter(), null, propertyCache, ignoreClassProperties)
    {
    }

    /// <summary>
    /// Additional properties are appended after the filtered ones, without passing through the
    /// filter or the name check.
    /// </summary>
    public FilterTypeDescriptor(
      ICustomTypeDescriptor parent, 
      Type objectType, 
      PropertyDescriptor[] additionalProperties, 
      bool ignoreClassProperties) : 
      base(parent, objectType, 
      new ConfigurablePropertyFilter(), additionalProperties, ignoreClassProperties)
    {
    }

    /// <summary>
    /// The configuration decides which properties survive. A CompositeFilter configuration may also
    /// rename properties through its providing nested filters.
    /// </summary>
    public FilterTypeDescriptor(
      ICustomTypeDescriptor parent, 
      Type objectType, 
      IFilter<PropertyDescriptor> filterConfiguration, 
      bool ignoreClassProperties) :
      base(parent, objectType, 
      new ConfigurablePropertyFilter(filterConfiguration), null, ignoreClassProperties)
    {
    }

    public FilterTypeDescriptor(
      ICustomTypeDescriptor parent, 
      Type objectType, 
      IFilter<PropertyDescriptor> filterConfiguration, 
      ObjectCache<Type, PropertyDescriptorCollection> propertyCache, 
      bool ignoreClassProperties) : 
      base(parent, objectType, 
      new ConfigurablePropertyFilter(filterConfiguration), null, propertyCache, ignoreClassProperties)
    {
    }

    public FilterTypeDescriptor(
      ICustomTypeDescriptor parent, 
      Type objectType, 
      IFilter<PropertyDescriptor> filterConfiguration, 
      PropertyDescriptor[] additionalProperties, 
      bool ignoreClassProperties) :
      base(parent, objectType, 
      new ConfigurablePropertyFilter(filterConfiguration), additionalProperties, ignoreClassProperties)
    {
    }

    /// <summary>
    /// Takes every option at once: filtering, appended properties and shared caching.
    /// </summary>
    public FilterTypeDescriptor(
      ICustomTypeDescriptor parent, 
      Type objectType, 
      IFilter<PropertyDescriptor> filterConfiguration,
      PropertyDescriptor[] additionalProperties, 
      ObjectCache<Type, PropertyDescriptorCollection> propertyCache,
      bool ignoreClassProperties) :
        base(parent, objectType, 
        new ConfigurablePropertyFilter(filterConfiguration), additionalProperties, propertyCache, ignoreClassProperties)
    {
    }

    #endregion
  }
}
