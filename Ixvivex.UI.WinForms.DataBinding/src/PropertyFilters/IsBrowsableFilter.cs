/*
 * Matches property descriptors whose IsBrowsable equals the value given at construction.
 */
namespace Ixvivex.UI.WinForms.DataBinding.PropertyFilters
{
  #region Using Directives

  using System;
  using System.ComponentModel;

  using Core.Runtime.Filters;

  #endregion

  public class IsBrowsableFilter : IFilter<PropertyDescriptor>
  {
    private readonly bool m_Browsable;

    #region Constructors

    public IsBrowsableFilter(bool browsable)
    {
      m_Browsable = browsable;
    }

    #endregion

    public bool Browsable
    {
      get { return m_Browsable; }
    }

    #region IFilter members

    public bool CanFilter(Type type)
    {
      return type == typeof (PropertyDescriptor);
    }

    public bool MeetsCriteria(PropertyDescriptor obj)
    {
      // For example, a filter built with false matches only properties marked non-browsable.
      return obj.IsBrowsable == Browsable;
    }

    #endregion
  }
}
