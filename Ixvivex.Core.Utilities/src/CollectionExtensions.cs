/*
 * Helpers for comparing dictionaries and sequences that may be null, and for adding to or removing
 * from any ICollection in bulk or by condition.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ixvivex.Core.Utilities
{
  public static class CollectionExtensions
  {
    public static bool IsEquivalent<TKey, TValue>(this Dictionary<TKey, TValue> dict1, Dictionary<TKey, TValue> dict2)
    {
      if(ReferenceEquals(dict1, dict2))
        return true;

      if(dict1 == null || dict2 == null)
        return false;

      // When the counts are equal and the key comparers match, finding every dict1 key in dict2
      // means both hold the same keys, so the loop decides the result and order never matters.
      if(dict1.Count != dict2.Count)
        return false;

      EqualityComparer<TValue> myComparer = EqualityComparer<TValue>.Default;

      foreach(var kvp in dict1)
      {
        TValue temp;
        if(!dict2.TryGetValue(kvp.Key, out temp))
          return false;
        if(!myComparer.Equals(kvp.Value, temp))
          return false;
      }
      return true;
    }

    public static bool SequenceEqualWithNull<T>(IEnumerable<T> firstOrNull, IEnumerable<T> secondOrNull)
    {
      // Two nulls or the same instance count as equal, exactly one null counts as unequal, and
      // otherwise elements are compared in order.
      if(ReferenceEquals(firstOrNull, secondOrNull))
        return true;
      if(firstOrNull == null)
        return false;
      if(secondOrNull == null)
        return false;
      return firstOrNull.SequenceEqual(secondOrNull);
    }

    public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
    {
      if(items == null)
      {
        throw new ArgumentNullException("items");
      }

      foreach(var item in items)
      {
        collection.Add(item);
      }
    }

    public static void RemoveWhere<T>(this ICollection<T> collection, Func<T, bool> predicate)
    {
      if(predicate == null)
      {
        throw new ArgumentNullException("predicate");
      }

      // Matches are copied out first because removing from the collection while Where is still
      // enumerating it would break that enumeration. Each copied item is then removed with Remove.
      var list = new List<T>(collection.Where(predicate));
      foreach(T item in list)
      {
        collection.Remove(item);
      }
    }

    public static void RemoveWhere<T>(this ICollection<T> collection, Func<T, int, bool> predicate)
    {
      if(predicate == null)
      {
        throw new ArgumentNullException("predicate");
      }

      // The int passed to the predicate is the item's position in the collection's enumeration
      // order, for example 0 for the first item.
      var list = new List<T>(collection.Where(predicate));
      foreach(T item in list)
      {
        collection.Remove(item);
      }
    }

    public static bool AddIfNotContained<T>(this ICollection<T> collection, T item)
    {
      if(collection.Contains(item))
      {
        return false;
      }
      collection.Add(item);
      return true;
    }
  }
}
