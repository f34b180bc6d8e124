/*
 * Exposes a sequence of bundles and nothing else.
 */
using System.Collections.Generic;

namespace Ixvivex.Core.Runtime
{
    public interface IBundleRegistry
    {
        IEnumerable<IBundle> Bundles { get; }
    }
}
