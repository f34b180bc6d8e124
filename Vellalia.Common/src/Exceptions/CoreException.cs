/*
 * Serializable exception deriving directly from Exception; its three constructors pass no message,
 * a message, or a message with an inner exception straight to the base.
 */
using System;

namespace Vellalia.Common.Exceptions
{
    /// <summary>
    /// Summary description for CoreException.
    /// </summary>
    [SerializableAttribute]
    public class CoreException : Exception
    {
        public CoreException()
            : base()
        {
        }

        public CoreException(string message)
            : base(message)
        {
        }

        public CoreException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
