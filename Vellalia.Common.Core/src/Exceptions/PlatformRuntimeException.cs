using System;
using System.Runtime.Serialization;

namespace Vellalia.Common.Core.Exceptions
{
    /// <summary>
    /// Represents platform runtime exceptions; errors that occur during platform execution.
    /// </summary> 
    [Serializable]
    public class PlatformRuntimeException : Exception
    {
        /// <summary>
        /// Guid.Empty means that no id was given; several constructors leave it unset.
        /// </summary>
        private readonly Guid m_Id;

        /// <summary>
        /// Initializes a new instance of the <see cref="PlatformRuntimeException"/> class.
        /// </summary>
        public PlatformRuntimeException()
        {}

        /// <summary>
        /// Initializes a new instance of the <see cref="PlatformRuntimeException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public PlatformRuntimeException(string message)
            : base(message)
        {}

        /// <summary>
        /// Initializes a new instance of the <see cref="PlatformRuntimeException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="id">The unique Id of the error.</param>
        public PlatformRuntimeException(string message, Guid id)
            : base(message)
        {
            m_Id = id;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlatformRuntimeException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error</param>
        /// <param name="id">The unique Id of the error.</param>
        /// <param name="inner">The exception that is the cause of the current exception.</param>
        public PlatformRuntimeException(string message, Guid id , Exception inner)
            : base(message, inner)
        {
            m_Id = id;
        }

        /// <summary>
        /// Gets the Id of the error.
        /// </summary>
        public Guid Id
        {
            get { return m_Id; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlatformRuntimeException"/> class.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="inner">The exception that is the cause of the current exception.</param>
        public PlatformRuntimeException(string message, Exception inner)
            : base(message, inner)
        {}

        /// <summary>
        /// Initializes a new instance of the <see cref="PlatformRuntimeException"/> class.
        /// </summary>
        /// <param name="info">
        /// The <see cref="SerializationInfo"/> that holds the serialized object data about 
        /// the exception being thrown.
        /// </param>
        /// <param name="context">
        /// The <see cref="StreamingContext"/> that contains contextual information about the source 
        /// or destination.
        /// </param>
        protected PlatformRuntimeException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Older payloads without an id, or with an empty one, leave Id as Guid.Empty.
            if (info == null) return;

            // GetString throws SerializationException if the entry is missing entirely.
            string id = info.GetString("m_Id");
            if (string.IsNullOrEmpty(id)) return;

            // Read back from a string: the value is stored as a Guid, and GetString converts it
            // through the formatter.
            m_Id = new Guid(id);
        }

        /// <summary>
        /// Sets the <see cref="T:System.Runtime.Serialization.SerializationInfo"></see> with information about the exception.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The base data must be written too, or message and inner exception are lost when the
            // exception is deserialized.
            base.GetObjectData(info, context);

            // The key has to match the name read by the deserialization constructor.
            info.AddValue("m_Id", m_Id);
        }
    }
}
