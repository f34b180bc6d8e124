/*
 * Base for filters built from a mutable list of child filters. Subclasses decide how the child
 * results combine. A type counts as supported only when every child accepts it.
 */
using System;
using System.Collections.Generic;

namespace Ixvivex.Core.Runtime.Filters
{
  public abstract class CompositeFilter<T> : ICompositeFilter<T>
  {
    private readonly IList<IFilter<T>> m_Filters = new List<IFilter<T>>();

    public abstract bool MeetsCriteria(T obj);

    public virtual IList<IFilter<T>> Filters
    {
      get { return m_Filters; }
    }

    public virtual bool CanFilter(Type type)
    {
      // An empty composite is treated as misconfigured rather than accepting every type.
      if (m_Filters.Count == 0)
      {
        throw new InvalidOperationException("No components for this composite filter defined.");
      }

      foreach (IFilter<T> filter in m_Filters)
      {
        if (!filter.CanFilter(type))
        {
          return false;
        }
      }

      return true;
    }
  }
}
