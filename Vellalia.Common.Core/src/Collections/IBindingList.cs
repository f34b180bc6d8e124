using System.Collections.Generic;
using System.ComponentModel;

namespace Vellalia.Common.Core.Collections
{
    /// <summary>
    /// A strongly typed list that supports data binding.
    /// </summary>
    public interface IBindingList<T> : IBindingList, IList<T>, ICancelAddNew, IRaiseItemChangedEvents
    {
    }
}
