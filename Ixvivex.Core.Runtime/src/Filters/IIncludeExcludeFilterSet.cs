using System.Collections.Generic;

namespace Ixvivex.Core.Runtime.Filters
{
    /// <summary>
    /// A filter of include and exclude filters: a value is included by default (when there are no
    /// includes) or by an include, and an exclude takes it out again.
    /// </summary>
    public interface IIncludeExcludeFilterSet<T> : IFilter<T>
    {
        IEnumerable<IFilter<T>> Includes { get; }

        IEnumerable<IFilter<T>> Excludes { get; }

        bool PositiveIncludeByDefault { get; }
    }
}
