/*
 * Delegate for a try-style lookup of fragment configurations by target page id, signalling success
 * through its bool.
 */
namespace Ixvivex.Core.Runtime.Internal.Preference
{
    using System.Collections.Generic;

    public delegate bool TryGetPageFragmentConfigurations(string targetPageId, out IEnumerable<PreferencePageFragmentConfig> cfgs);
}
