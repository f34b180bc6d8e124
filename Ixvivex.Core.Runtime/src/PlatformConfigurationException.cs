/*
 * An Exception subclass with the four usual constructors and no state of its own, so it carries
 * only a message, an inner cause and what serialization restores.
 */
using System;
using System.Runtime.Serialization;

namespace Ixvivex.Core.Runtime
{
    /// <summary>
    /// Thrown when the configuration of the platform (settings, bundles, extensions) is invalid.
    /// </summary>
    [Serializable]
    public class PlatformConfigurationException : Exception
    {
        public PlatformConfigurationException()
        {
        }

        public PlatformConfigurationException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// The wrapped exception becomes InnerException.
        /// </summary>
        public PlatformConfigurationException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Lets a formatter rebuild the exception, which [Serializable] calls for.
        /// </summary>
        protected PlatformConfigurationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
