/*
 * Acts as a TypeDescriptionProvider that answers each GetTypeDescriptor call with a new
 * FilterTypeDescriptor wrapping the base descriptor. It passes along its filter configuration, its
 * shared property cache and its IgnoreClassProperties flag. The cache and the flag are read at
 * each call, so changing them affects only descriptors created afterwards. The Type arguments of
 * the constructors are not stored.
 */
namespace Ixvivex.UI.WinForms.DataBinding
{
  #region Using Directives

  using System;
  using System.ComponentModel;

  using Core.Runtime.Filters;

  using Core.Utilities;

  #endregion

  public class FilterTypeDescriptionProvider : TypeDescriptionProvider
  {
    #region Non-Public Members

    /// <summary>
    /// Shared by every descriptor this provider creates and keyed by type, so each type's filtered
    /// list is built once while the cache is set. It is null until assigned, and then no caching
    /// happens.
    /// </summary>
    private ObjectCache<Type, PropertyDescriptorCollection> m_PropertyDescriptionCache;

    /// <summary>
    /// Defaults to true, so for class types only the properties declared on their interfaces are
    /// listed.
    /// </summary>
    private bool m_IgnoreClassProperties = true;

    #endregion

    #region Constructors

    public FilterTypeDescriptionProvider()
    {
    }

    public FilterTypeDescriptionProvider(IFilter<PropertyDescriptor> filterConfiguration)
    {
      m_FilterConfiguration = filterConfiguration;
    }

    public FilterTypeDescriptionProvider(Type type)
    {
    }

    public FilterTypeDescriptionProvider(Type type, IFilter<PropertyDescriptor> filterConfiguration)
    {
      m_FilterConfiguration = filterConfiguration;
    }

    #endregion

    #region Overrides

    #region TypeDescriptionProvider members

    /// <summary>
    /// A null configuration selects the overload that builds a default ConfigurablePropertyFilter.
    /// The filtered list is then built from TypeDescriptor.GetProperties for objectType, not from
    /// the wrapped base descriptor.
    /// </summary>
    public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
    {
      if (FilterConfiguration != null)
      {
        return new FilterTypeDescriptor(base.GetTypeDescriptor(objectType, instance), objectType, FilterConfiguration,
                                        m_PropertyDescriptionCache, IgnoreClassProperties);
      }
      return new FilterTypeDescriptor(base.GetTypeDescriptor(objectType, instance), objectType, m_PropertyDescriptionCache, 
        IgnoreClassProperties);
    }

    #endregion

    #endregion

    #region Members

    /// <summary>
    /// Set only by constructors, and null after the parameterless and Type-only ones.
    /// </summary>
    private readonly IFilter<PropertyDescriptor> m_FilterConfiguration;

    #region Properties

    public IFilter<PropertyDescriptor> FilterConfiguration
    {
      get { return m_FilterConfiguration; }
    }

    public bool IgnoreClassProperties
    {
      get { return m_IgnoreClassProperties; }
      set { m_IgnoreClassProperties = value; }
    }

    public ObjectCache<Type, PropertyDescriptorCollection> PropertyDescriptionCache
    {
      get { return m_PropertyDescriptionCache; }
      set { m_PropertyDescriptionCache = value; }
    }

    #endregion

    #endregion
  }
}
