/*
 * Matches property descriptors whose Description equals the given string, using case-sensitive
 * string equality.
 */
namespace Ixvivex.UI.WinForms.DataBinding.PropertyFilters
{
  #region Using Directives

  using System;
  using System.ComponentModel;

  using Core.Runtime.Filters;

  #endregion

  public class DescriptionFilter : IFilter<PropertyDescriptor>
  {
    private readonly string m_Description;

    #region Constructors

    /// <summary>
    /// Leaves the description null, so only descriptors whose Description is null match.
    /// </summary>
    public DescriptionFilter()
    {
    }

    public DescriptionFilter(string description)
    {
      m_Description = description;
    }

    #endregion

    public string Description
    {
      get { return m_Description; }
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
      return obj.Description == Description;
    }

    #endregion
  }
}
