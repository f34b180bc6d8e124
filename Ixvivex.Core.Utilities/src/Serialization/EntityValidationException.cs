/*
 * A plain serializable Exception subclass that adds no data beyond the message and the inner
 * exception.
 */
using System;
using System.Runtime.Serialization;

namespace Ixvivex.Core.Utilities.Serialization
{
    [Serializable()]
    public class EntityValidationException : Exception
    {
        public EntityValidationException() : base() { }

        public EntityValidationException(String message) : base(message) { }

        public EntityValidationException(String message, Exception innerException) : base(message, innerException) { }

        /// <summary>
        /// Runtime serialization uses this constructor to rebuild a [Serializable] exception from
        /// its stored info and context.
        /// </summary>
        protected EntityValidationException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext) { }
    }
}
