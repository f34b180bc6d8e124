using System.Collections.Generic;

namespace Ixvivex.Core.Runtime.Preference
{
    /// <summary>
    /// A preference shown on a preference page: a property of a preference store.
    /// </summary>
    public interface IPreferencePageElement
    {
        string Id { get; }

        string Name { get; }

        string Description { get; }

        string StoreId { get; }

        /// <summary>
        /// Gets the name of the store's property.
        /// </summary>
        string PropertyRef { get; }

        ICollection<string> Categories { get; }

        ICollection<string> Keywords { get; }

        object GetValue();
    }
}
