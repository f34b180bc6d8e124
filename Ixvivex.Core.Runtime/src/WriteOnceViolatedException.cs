using System;
using System.Runtime.Serialization;

namespace Ixvivex.Core.Runtime
{
    /// <summary>
    /// Thrown when a value that may be assigned only once is assigned again.
    /// </summary>
    [Serializable]
    public class WriteOnceViolatedException : InvalidOperationException
    {
        public WriteOnceViolatedException()
        {
        }

        /// <param name="memberName">The name of the member assigned twice.</param>
        public WriteOnceViolatedException(string memberName)
            : base(string.Format("The value of '{0}' may be assigned only once.", memberName))
        {
        }

        public WriteOnceViolatedException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected WriteOnceViolatedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
