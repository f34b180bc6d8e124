/*
 * Matches property descriptors whose PropertyType is exactly the given type.
 */
namespace Ixvivex.UI.WinForms.DataBinding.PropertyFilters
{
  #region Using Directives

  using System;
  using System.ComponentModel;

  using Core.Runtime.Filters;

  #endregion

  public class PropertyTypeFilter : IFilter<PropertyDescriptor>
  {
    private readonly Type m_PropertyType;

    /// <summary>
    /// Leaves the type null, so no descriptor whose PropertyType is set will match.
    /// </summary>
    public PropertyTypeFilter()
    {
    }

    public PropertyTypeFilter(Type propertyType)
    {
      m_PropertyType = propertyType;
    }

    public Type PropertyType
    {
      get { return m_PropertyType; }
    }

    #region IFilter members

    public bool CanFilter(Type type)
    {
      return type == typeof (PropertyDescriptor);
    }

    public bool MeetsCriteria(PropertyDescriptor obj)
    {
      // Uses reference equality of Type, so derived or nullable variants do not count as matches.
      return obj.PropertyType == PropertyType;
    }
    
    #endregion
  }
}
