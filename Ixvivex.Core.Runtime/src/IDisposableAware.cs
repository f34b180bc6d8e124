/*
 * An IDisposable that also reports whether it has been disposed.
 */
using System;

namespace Ixvivex.Core.Runtime
{
    public interface IDisposableAware : IDisposable
    {
        bool IsDisposed { get; }
    }
}
