/*
 * Matches property descriptors whose IsReadOnly equals the value given at construction.
 */
namespace Ixvivex.UI.WinForms.DataBinding.PropertyFilters
{
  #region Using Directives

  using System;
  using System.ComponentModel;

  using Core.Runtime.Filters;

  #endregion

  public class IsReadOnlyFilter : IFilter<PropertyDescriptor>
  {
    private readonly bool m_IsReadOnly;

    #region Constructors

    /// <summary>
    /// Leaves the flag at its default of false, so this filter matches writable properties.
    /// </summary>
    public IsReadOnlyFilter()
    {
    }

    public IsReadOnlyFilter(bool isReadOnly)
    {
      m_IsReadOnly = isReadOnly;
    }

    #endregion

    public bool IsReadOnly
    {
      get { return m_IsReadOnly; }
    }

    #region IFilter members

    public bool CanFilter(Type type)
    {
      return type == typeof (PropertyDescriptor);
    }

    public bool MeetsCriteria(PropertyDescriptor obj)
    {
      // Compares against the descriptor's own IsReadOnly, which derived descriptors may compute
      // from the component type.
      return obj.IsReadOnly == IsReadOnly;
    }

    #endregion
  }
}
