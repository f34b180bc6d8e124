/*
 * Passes its identifier, bundle, extension point and optional implementation type straight to
 * ExtensionAttribute and adds nothing of its own.
 */
using System;

namespace Ixvivex.Core.Runtime.Logging
{
    /// <summary>
    /// Marks a LogCode as an extension.
    /// </summary>
    public sealed class LogCodeAttribute : ExtensionAttribute
    {
        public LogCodeAttribute(string id, string bundleId, string point)
            : base(id, bundleId, point)
        {
        }

        public LogCodeAttribute(string id, string bundleId, string point, Type implementation)
            : base(id, bundleId, point, implementation)
        {
        }
    }
}
