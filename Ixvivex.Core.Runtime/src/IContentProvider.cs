/*
 * Exposes content and its parent content as objects, with ContentChanged to signal changes.
 */
using System;

using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.Core.Runtime
{
    [Experimental("Very immature.")]
    public interface IContentProvider
    {
        object Content { get; }

        object ParentContent { get; }

        event EventHandler<EventArgs> ContentChanged;
    }
}
