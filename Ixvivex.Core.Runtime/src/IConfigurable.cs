/*
 * Takes a configuration of type T through a single Configure call.
 */
using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.Core.Runtime
{
    [Stable]
    public interface IConfigurable<T>
    {
        void Configure(T cfg);
    }
}
