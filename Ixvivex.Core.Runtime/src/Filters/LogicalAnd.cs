/*
 * Composite filter that matches only when every child matches. It checks children in list order
 * and stops at the first failure.
 */
using System;

namespace Ixvivex.Core.Runtime.Filters
{
  public sealed class LogicalAnd<T> : CompositeFilter<T>
  {
    public override bool MeetsCriteria(T obj)
    {
      // An empty AND would otherwise be vacuously true, so it is rejected as in CanFilter.
      if (Filters.Count == 0)
      {
        throw new InvalidOperationException("No components for this composite filter defined.");
      }

      bool result = true;
      foreach (IFilter<T> filter in Filters)
      {
        result &= filter.MeetsCriteria(obj);

        if (!result)
        {
          return false;
        }
      }
      return result;
    }
  }
}
