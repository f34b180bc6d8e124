// Stand-in for Iesi.Collections.Generic.ISet<T> of the old Iesi.Collections library.
using System.Collections.Generic;

namespace Iesi.Collections.Generic
{
    /// <summary>
    /// A strongly typed collection of distinct elements.
    /// </summary>
    public interface ISet<T> : ICollection<T>
    {
    }
}
