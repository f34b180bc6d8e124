/*
 * Matches property descriptors whose DisplayName equals the given string, using case-sensitive
 * string equality.
 */
namespace Ixvivex.UI.WinForms.DataBinding.PropertyFilters
{
  #region Using Directives

  using System;
  using System.ComponentModel;

  using Core.Runtime.Filters;

  #endregion

  public class DisplayNameFilter : IFilter<PropertyDescriptor>
  {
    private readonly string m_DisplayName;

    #region Constructors

    /// <summary>
    /// Leaves the display name null, so only descriptors whose DisplayName is null match.
    /// </summary>
    public DisplayNameFilter()
    {
    }

    public DisplayNameFilter(string displayName)
    {
      m_DisplayName = displayName;
    }

    #endregion

    public string DisplayName
    {
      get { return m_DisplayName; }
    }

    #region IFilter members

    /// <summary>
    /// Uses exact type equality, so subclasses of PropertyDescriptor are reported as not
    /// filterable.
    /// </summary>
    public bool CanFilter(Type type)
    {
      return type == typeof (PropertyDescriptor);
    }

    public bool MeetsCriteria(PropertyDescriptor obj)
    {
      return obj.DisplayName == DisplayName;
    }

    #endregion
  }
}
