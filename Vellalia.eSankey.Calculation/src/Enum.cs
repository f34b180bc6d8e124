/*
 * Typed shortcuts over System.Enum for an enum type T, checking whether a name or value is defined
 * and listing every value already cast to T.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Vellalia.eSankey.Calculation
{
    public static class Enum<T>
    {
        public static bool IsDefined(string name)
        {
            return Enum.IsDefined(typeof(T), name);
        }

        public static bool IsDefined(T value)
        {
            return Enum.IsDefined(typeof(T), value);
        }

        /// <summary>
        /// Enum.IsDefined throws when the boxed int does not match T's underlying type.
        /// </summary>
        public static bool IsDefined(int value)
        {
            return Enum.IsDefined(typeof(T), value);
        }

        public static IEnumerable<T> GetValues()
        {
            return Enum.GetValues(typeof(T)).Cast<T>();
        }
    }
}
