/*
 * Attribute that stores a resource type and a static property name. On request, it reads that
 * property's current value through LocalizationHelper, cast to the caller's type.
 */
using System;

namespace Ixvivex.Core.Runtime.Globalization
{
  public class LocalizableAttribute : Attribute
  {
    public LocalizableAttribute(Type resourceType, string resourcePropertyName)
    {
      ResourceType = resourceType;
      ResourcePropertyName = resourcePropertyName;
    }

    private Type ResourceType
    {
      get;
      set;
    }

    private string ResourcePropertyName
    {
      get;
      set;
    }
    public T GetResourcePropertyValue<T>()
    {
      return LocalizationHelper.GetResourcePropertyValue<T>(ResourceType, ResourcePropertyName);
    }
  }
}
