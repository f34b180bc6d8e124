using System;
using System.Runtime.Serialization;

namespace Vellalia.Common.Core.Exceptions
{
    /// <summary>
    /// The exception that is thrown when platform configuration is not done properly.
    /// </summary>
    [Serializable]
    public class PlatformConfigurationException : PlatformRuntimeException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PlatformConfigurationException"/> class.
        /// </summary>
        public PlatformConfigurationException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlatformConfigurationException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public PlatformConfigurationException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlatformConfigurationException"/> class.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="inner">The exception that is the cause of the current exception.</param>
        public PlatformConfigurationException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlatformConfigurationException"/> class.
        /// </summary>
        /// <param name="info">
        /// The <see cref="SerializationInfo"/> that holds the serialized object data about 
        /// the exception being thrown.
        /// </param>
        /// <param name="context">
        /// The <see cref="StreamingContext"/> that contains contextual information about the source 
        /// or destination.
        /// </param>
        protected PlatformConfigurationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
