/*
 * DisplayNameAttribute that fetches its name from a static property on a resource type the first
 * time DisplayName is read. It keeps the value once it is non-empty.
 */
using System;
using System.ComponentModel;

namespace Ixvivex.Core.Runtime.Globalization
{
  [System.ComponentModel.Localizable(false)]
  public class LocalizableDisplayNameAttribute : DisplayNameAttribute
  {
    private string m_DisplayName;
    private readonly string m_ResourcePropertyName;
    private readonly Type m_ResourceType;

    public LocalizableDisplayNameAttribute(Type resourceType, string resourcePropertyName)
    {
      m_ResourceType = resourceType;
      m_ResourcePropertyName = resourcePropertyName;
    }

    public override string DisplayName
    {
      get
      {
        // The base DisplayName value is never consulted, and an empty result causes another
        // resource lookup on the next read.
        if (string.IsNullOrEmpty(m_DisplayName))
        {
          m_DisplayName = GetResourcePropertyValue<string>();
        }
        return m_DisplayName;
      }
    }

    private T GetResourcePropertyValue<T>()
    {
      return LocalizationHelper.GetResourcePropertyValue<T>(m_ResourceType, m_ResourcePropertyName);
    }
  }
}
