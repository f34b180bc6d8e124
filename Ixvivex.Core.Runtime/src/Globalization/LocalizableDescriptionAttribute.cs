/*
 * DescriptionAttribute whose text is read lazily from a static property on a resource type through
 * LocalizationHelper. The text is cached after the first non-empty result.
 */
using System;
using System.ComponentModel;

namespace Ixvivex.Core.Runtime.Globalization
{
  [System.ComponentModel.Localizable(false)]
  public class LocalizableDescriptionAttribute : DescriptionAttribute
  {
    private string m_Description;
    private readonly string m_ResourcePropertyDescription;
    private readonly Type m_ResourceType;

    public LocalizableDescriptionAttribute (Type resourceType, string resourcePropertyDescription)
    {
      m_ResourceType = resourceType;
      m_ResourcePropertyDescription = resourcePropertyDescription;
    }

    public override string Description
    {
      get
      {
        // A null or empty resource value is not cached, so each read repeats the lookup until a
        // non-empty value appears.
        if (string.IsNullOrEmpty(m_Description))
        {
          m_Description = GetResourcePropertyValue<string>();
        }
       return m_Description;
      }
    }
    
    private T GetResourcePropertyValue<T>()
    {
      return LocalizationHelper.GetResourcePropertyValue<T>(m_ResourceType, m_ResourcePropertyDescription);
    }
  }
}
