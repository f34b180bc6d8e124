/*
 * Declares a preference page: a node tied to its parent by ParentId and to its sub pages by Pages,
 * holding elements for store properties, plus categories and keywords.
 */
using System.Collections.Generic;

namespace Ixvivex.Core.Runtime.Preference
{
    /// <summary>
    /// A page of preferences, with sub pages.
    /// </summary>
    public interface IPreferencePage
    {
        string Id { get; }

        string Name { get; }

        string ParentId { get; }

        int SortOrder { get; }

        ICollection<IPreferencePage> Pages { get; }

        ICollection<IPreferencePageElement> Elements { get; }

        ICollection<string> Categories { get; }

        ICollection<string> Keywords { get; }
    }
}
