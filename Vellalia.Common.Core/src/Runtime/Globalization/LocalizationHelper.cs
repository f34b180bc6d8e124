/*
 * Reads a static property, public or non-public, from a type by name and casts its value to the
 * requested type; both localizable attributes rely on it.
 */
using System;
using System.Reflection;

namespace Vellalia.Common.Core.Runtime.Globalization
{
    public static class LocalizationHelper
    {
        public static T GetResourcePropertyValue<T>(Type resourceType, string propertyName)
        {
            if (resourceType == null)
                throw new ArgumentNullException("resourceType");
            if (propertyName == null)
                throw new ArgumentNullException("propertyName");

            PropertyInfo resProp = resourceType
                .GetProperty(propertyName,
                             BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static);

            if (resProp == null)
            {
                throw new Exception("The type '" + resourceType.FullName + "' " +
                                    "does not have a property '" + propertyName + ".'");
            }
            // Null works as the target because the property was looked up as static; the cast
            // fails when the value is not a T.
            return (T) resProp.GetValue(null, null);
        }
    }
}
