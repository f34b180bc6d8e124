using System;

namespace Ixvivex.Core.Runtime.Internal
{
    /// <summary>
    /// Handles the URIs of one schema, e.g. "command:".
    /// </summary>
    internal interface IUriSchemaHandler
    {
        IStatus Handle(Uri uri);
    }
}
