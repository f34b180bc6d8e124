using System;
using System.Collections.Generic;

namespace Ixvivex.Core.Utilities
{
  /// <summary>
  /// A cache for generic objects with weak references to the objects consumers. All objects returned are only alive as long as some
  /// object keeps a strong reference to the object. In that case the cache returns a strong link to the object as long as there are strong
  /// references to it.
  /// </summary>
  public sealed class ObjectCache<TKey, TValue>
  {
    #region Members
    /// <summary>
    /// Values are held weakly, so an entry can die at any collection once no strong reference
    /// remains. Dead entries stay in the dictionary until ContainsKey removes them.
    /// </summary>
    private Dictionary<TKey, WeakReference> cache;
    #endregion

    #region Cache Controlling -> IsObjectAlive(...)
    /// <summary>
    /// Indicates whether the object with the given key is still alive (strongly referenced from one object or another and
    /// still not collected by the Garbage Collector)
    /// </summary>
    private bool IsObjectAlive(ref TKey key)
    {
      // ContainsKey guards the indexer, which would throw for a missing key.
      return cache.ContainsKey(key) && cache[key].IsAlive;
    }
    #endregion

    #region Construction

    public ObjectCache()
    {
      this.cache = new Dictionary<TKey, WeakReference>();
    }

    public ObjectCache(int capacity)
    {
      this.cache = new Dictionary<TKey, WeakReference>(capacity);
    }
    #endregion

    public TValue this[TKey key]
    {
      get
      {
        if(!cache.ContainsKey(key) || !IsObjectAlive(ref key))
        {
          throw new KeyNotFoundException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Key {0} does not exist in this ObjectCache instance", key));
        }
        // The cache keeps nothing alive, so callers must hold the returned value themselves.
        return (TValue)cache[key].Target;
      }
      set
      {
        // A short weak reference: tracking ends once the object is finalized.
        var wr = new WeakReference(value, false);
        // Replacing an existing key discards the old weak reference.
        if(cache.ContainsKey(key))
        {
          cache[key] = wr;
        }
        else
        {
          cache.Add(key, wr);
        }
      }
    }

    /// <summary>
    /// Checks if a key references an alive entry and also checks whether the entry is still alive. Removes dead items if they are still in the cache.
    /// </summary>
    public bool ContainsKey(TKey key)
    {
      if(IsObjectAlive(ref key))
      {
        return true;
      }
      // Drops a dead entry. Removing a key that is absent does nothing.
      cache.Remove(key);
      return false;
    }
  }
}
