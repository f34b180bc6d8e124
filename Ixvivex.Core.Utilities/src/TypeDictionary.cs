/*
 * Maps types to values and resolves a type to the value of its most specific registered assignable
 * type, such as a base class or interface. A lookup tries the exact key, then a cache of earlier
 * resolutions, then a scan of all keys, and each add or remove clears that cache. A stored value
 * equal to default(T) counts as no entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ixvivex.Core.Utilities
{
    public class TypeDictionary<T>
    {
        public TypeDictionary()
        {
            m_Elements = new Dictionary<Type, T>();
        }

        public bool ContainsElementForType(Type t)
        {
            return m_Elements.Keys.Contains(t);
        }

        /// <summary>
        /// Reports a hit only by whether GetElementForType throws ArgumentException.
        /// </summary>
        public bool ContainsElementForTypeOrBaseType(Type t)
        {
            try
            {
                GetElementForType(t);
                return true;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        public void AddElementForType(Type type, T element)
        {
            m_Elements.Add(type, element);
            DynamicCache.Clear();
        }

        public void RemoveElementForType(Type type)
        {
            m_Elements.Remove(type);
            DynamicCache.Clear();
        }

        /// <summary>
        /// An exact hit that holds default(T) still falls through to the cache and the scan.
        /// </summary>
        public bool TryGetElementForType(Type type, out T element)
        {
            m_Elements.TryGetValue(type, out element);
            if (object.Equals(element, default(T)))
            {
                if (!DynamicCache.TryGetValue(type, out element))
                {
                    Type bestType = null;
                    // Example: with keys object and Stream, a FileStream query matches both and
                    // ends on Stream, whichever key comes first.
                    foreach (var t in m_Elements.Keys)
                    {
                        if (t.IsAssignableFrom(type))
                        {
                            if (object.Equals(element, default(T)) || IsMoreSpecializedSubtypeOf(t, bestType))
                            {
                                element = m_Elements[t];
                                bestType = t;
                            }
                        }
                    }
                    // Misses are cached too, as default(T), until the next add or remove.
                    DynamicCache.Add(type, element);
                }
            }
            return !object.Equals(element, default(T));
        }

        public T GetElementForType(Type type)
        {
            T result;
            if (!TryGetElementForType(type, out result))
                throw new ArgumentException(string.Format("No element found for type {0}", type));
            return result;
        }

        /// <summary>
        /// True when subType derives from baseType and the two are not the same type, so Stream
        /// against object gives true.
        /// </summary>
        private static bool IsMoreSpecializedSubtypeOf(Type subType, Type baseType)
        {
            bool baseIsInSubType = baseType.IsAssignableFrom(subType);
            bool subIsInBaseType = subType.IsAssignableFrom(baseType);
            return baseIsInSubType && !subIsInBaseType;
        }

        private readonly IDictionary<Type, T> m_Elements;

        private IDictionary<Type, T> m_DynamicCache;

        private IDictionary<Type, T> DynamicCache
        {
            get
            {
                if (m_DynamicCache == null)
                    m_DynamicCache = new Dictionary<Type, T>();
                return m_DynamicCache;
            }
        }
    }
}
