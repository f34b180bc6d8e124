/*
 * Runtime event kinds, with None first so an unset EventType defaults to None.
 */
using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.Core.Runtime
{
    [Experimental("Needs review.")]
    public enum EventType
    {
        None,
        Debug,
        Info,
        Warning,
        Error,
        PackagesRefreshed,
        Started,
        StartLevelChanged
    }
}
