/*
 * Reads a static property, public or not, from a resource type by reflection and casts its value
 * to T.
 */
using System;
using System.Reflection;

namespace Ixvivex.Core.Runtime.Globalization
{
  public static class LocalizationHelper
  {
    public static T GetResourcePropertyValue<T>(Type resourceType, string propertyName)
    {
      if (resourceType == null)
      {
        throw new ArgumentNullException("resourceType");
      }

      if (propertyName == null)
      {
        throw new ArgumentNullException("propertyName");
      }

      PropertyInfo propertyInfo = resourceType.GetProperty(propertyName, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
      if (propertyInfo == null)
      {
        // A missing property raises a plain Exception that names both the type and the property.
        throw new Exception(string.Format("The type '{0}' does not have a property '{1}.'", resourceType.FullName, propertyName));
      }

      object obj = propertyInfo.GetValue(null, null);
      // A value of another type makes the cast throw InvalidCastException. A null value comes back
      // as null for reference types and fails for non-nullable value types.
      return (T) obj;
    }
  }
}
