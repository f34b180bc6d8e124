/*
 * A serializable general exception whose constructors pass the message and inner exception
 * straight to Exception.
 */
using System;

namespace Vellalia.Common.Core.Exceptions
{
    [Serializable]
    public class CoreException
        : Exception
    {
        public CoreException() {}

        public CoreException(string message) : base(message) {}
        
        public CoreException(string message, Exception inner) : base(message, inner) {}
    }
}
