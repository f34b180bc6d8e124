namespace Ixvivex.Core.Utilities.Collections
{
    using System.Collections.Generic;
    using System.ComponentModel;

    /// <summary>
    /// Defines a strongly typed list that supports data binding.
    /// </summary>
    /// <typeparam name="T">The bindable type.</typeparam>
    public interface IBindingList<T> : IBindingList, IList<T>, ICancelAddNew, IRaiseItemChangedEvents
    {
    }
}
