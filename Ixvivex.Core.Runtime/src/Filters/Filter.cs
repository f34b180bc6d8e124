/*
 * Base filter whose type check accepts T and any type assignable to it, leaving the match test to
 * subclasses.
 */
using System;

namespace Ixvivex.Core.Runtime.Filters
{
  [Serializable]
  public abstract class Filter<T> : IFilter<T>
  {
    public abstract bool MeetsCriteria(T obj);

    public virtual bool CanFilter(Type type)
    {
      return typeof(T).IsAssignableFrom(type);
    }
  }
}
