/*
 * Exposes a read-only configuration object of reference type T.
 */
using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.Core.Runtime
{
    [Experimental]
    public interface IConfigurated<T> where T : class
    {
        T Configuration { get; }
    }
}
