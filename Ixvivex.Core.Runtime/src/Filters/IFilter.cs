using System;

namespace Ixvivex.Core.Runtime.Filters
{
    /// <summary>
    /// A criterion objects of type <typeparamref name="T"/> meet or not.
    /// </summary>
    public interface IFilter<T>
    {
        bool CanFilter(Type type);

        bool MeetsCriteria(T obj);
    }
}
