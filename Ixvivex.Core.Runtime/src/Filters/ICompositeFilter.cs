using System.Collections.Generic;

namespace Ixvivex.Core.Runtime.Filters
{
    /// <summary>
    /// A filter combining other filters.
    /// </summary>
    public interface ICompositeFilter<T> : IFilter<T>
    {
        IList<IFilter<T>> Filters { get; }
    }
}
