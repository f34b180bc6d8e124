/*
 * Matches property descriptors that carry an attribute of exactly a given type. Instances of
 * subclasses of that type do not match, and attribute values are not compared.
 */
namespace Ixvivex.UI.WinForms.DataBinding.PropertyFilters
{
  #region Using Directives

  using System;
  using System.ComponentModel;

  using Core.Runtime.Filters;

  #endregion

  public class HasAttributeFilter : IFilter<PropertyDescriptor>
  {
    private readonly Type m_Attribute;

    #region Constructors

    public HasAttributeFilter()
    {
    }

    public HasAttributeFilter(Attribute attribute)
    {
      // Only the attribute's runtime type is kept, so its property values play no part in
      // matching.
      m_Attribute = attribute.GetType();
    }

    public HasAttributeFilter(string attributeName)
    {
      // Type.GetType returns null for a name it cannot resolve. No attribute's GetType() is null,
      // so such a filter matches nothing.
      m_Attribute = Type.GetType(attributeName);
    }

    #endregion

    public Type Attribute
    {
      get { return m_Attribute; }
    }

    #region IFilter members

    public bool CanFilter(Type type)
    {
      return type == typeof (PropertyDescriptor);
    }

    public bool MeetsCriteria(PropertyDescriptor obj)
    {
      // Scans the descriptor's attributes in order and stops at the first exact type match.
      foreach (Attribute attribute in obj.Attributes)
      {
        if (attribute.GetType() == Attribute)
        {
          return true;
        }
      }

      return false;
    }

    #endregion
  }
}
