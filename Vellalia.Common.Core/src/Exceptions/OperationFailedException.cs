using System;

namespace Vellalia.Common.Core.Exceptions
{
    /// <summary>
    /// This exception is thrown if an operation fails, but the underlying reason
    /// is not an exception itself.
    /// </summary>
    public class OperationFailedException
        : Exception
    {
        /// <summary>
        /// For failures that have no underlying exception; the inner-exception overload is there
        /// for callers that have one anyway.
        /// </summary>
        public OperationFailedException()
        {}

        public OperationFailedException(string message)
            : base(message)
        {}

        public OperationFailedException(string message, Exception inner)
            : base(message, inner)
        {}
    }
}
