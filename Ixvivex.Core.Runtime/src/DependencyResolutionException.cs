/*
 * A serializable exception derived from PlatformRuntimeException that adds no members of its own;
 * its four constructors forward to the base, and the protected one restores state from
 * SerializationInfo during deserialization.
 */
using System;
using System.Runtime.Serialization;

using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.Core.Runtime
{
    [Serializable]
    [Stable]
    public class DependencyResolutionException : PlatformRuntimeException
    {
        public DependencyResolutionException()
        {
        }

        public DependencyResolutionException(string message) : base(message)
        {
        }

        public DependencyResolutionException(string message, Exception inner) : base(message, inner)
        {
        }

        protected DependencyResolutionException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
