using System;

namespace Ixvivex.Core.Runtime
{
    /// <summary>
    /// Handles URIs of the platform's schemas: a <c>command:</c> URI runs the command of that id
    /// (parameters from the query, e.g. <c>command:file.open?path=x</c>); any other schema gives a failed status.
    /// </summary>
    public interface IUriService
    {
        IStatus Handle(Uri uri);
    }
}
