/*
 * Looks up one non-inherited attribute of type T on a type, returning false with a default out
 * value when there are zero or several matches.
 */
using System;

namespace Ixvivex.Core.Utilities
{
    public static class TypeExtensions
    {
        public static bool TryGetAttribute<T>(this Type type, out T attribute) where T : Attribute
        {
            var attributes = type.GetCustomAttributes(typeof (T), false);
            if (attributes.Length == 1)
            {
                attribute = attributes[0] as T;
                return attribute != null;
            }
            attribute = default(T);
            return false;
        }
    }
}
