/*
 * Exception that TextFunctions.Find throws when the UseRegularExpressions flag does not match the
 * chosen overload. It adds nothing beyond the standard Exception constructors.
 */
using System;
using System.Runtime.Serialization;

namespace Vellalia.SyntaxEditor
{
    [global::System.Serializable]
    public class WrongMethodException : Exception
    {
        public WrongMethodException() { }
        public WrongMethodException(string message) : base(message) { }
        public WrongMethodException(string message, Exception innerException) : base(message, innerException) { }
        /// <summary>
        /// Lets the Serializable exception be rebuilt from serialized data.
        /// </summary>
        protected WrongMethodException(
          SerializationInfo info,
          StreamingContext context)
            : base(info, context) { }
    }
}
