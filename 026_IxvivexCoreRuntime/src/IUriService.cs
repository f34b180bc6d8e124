using System;

namespace Ixvivex.Core.Runtime
{
    /// <summary>
    /// Handles URIs of the platform's schemas (e.g. <c>command:</c>) by the registered schema handlers.
    /// </summary>
    public interface IUriService
    {
        IStatus Handle(Uri uri);
    }
}
