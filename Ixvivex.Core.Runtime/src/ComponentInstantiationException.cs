#region Using Directives

using System;
using System.Runtime.Serialization;
using Ixvivex.Core.Runtime.CodeAnalysis;

#endregion

namespace Ixvivex.Core.Runtime
{
    /// <summary>
    /// The exception that is thrown when an error occurs while instantiating a component at runtime.
    /// </summary>
    [Serializable]
    [Experimental]
    public class ComponentInstantiationException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ComponentInstantiationException"/> class.
        /// </summary>
        public ComponentInstantiationException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ComponentInstantiationException"/> class with
        /// a specified error message.
        /// </summary>
        /// <param name="message">The error message.</param>
        public ComponentInstantiationException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ComponentInstantiationException"/> class with
        /// a specified error message and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">The error message.</param>
        /// <param name="inner">The exception that is the cause of the current exception.</param>
        public ComponentInstantiationException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ComponentInstantiationException"/> class with serialized data.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo"/> that holds the serialized object data about 
        /// the exception being thrown.</param>
        /// <param name="context">The <see cref="StreamingContext"/> that contains contextual information about 
        /// the source or destination.</param>
        protected ComponentInstantiationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
