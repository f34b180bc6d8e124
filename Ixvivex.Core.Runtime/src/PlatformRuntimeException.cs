/*
 * Runtime exception that can carry a Guid identifier alongside the message and inner exception.
 * The Guid is written to the serialization data under the key m_Id and read back from it, so it
 * survives serialization.
 */
#region Using Directives

using System;
using System.Runtime.Serialization;

using Ixvivex.Core.Runtime.CodeAnalysis;

#endregion

namespace Ixvivex.Core.Runtime
{
    /// <summary>
    /// An <see cref="PlatformRuntimeException"/> is throws if an unknown error occures at runtime.
    /// </summary>
    [Serializable]
    [Stable]
    public class PlatformRuntimeException : Exception
    {
        #region Private Members

        /// <summary>
        /// Stays Guid.Empty when a constructor without an id is used.
        /// </summary>
        private readonly Guid m_Id;

        #endregion

        #region Constructors

        public PlatformRuntimeException()
        {
        }

        public PlatformRuntimeException(string message)
            : base(message)
        {
        }

        public PlatformRuntimeException(string message, Guid id)
            : base(message)
        {
            m_Id = id;
        }

        public PlatformRuntimeException(string message, Guid id, Exception inner)
            : base(message, inner)
        {
            m_Id = id;
        }

        #endregion

        #region Public Properties

        public Guid Id
        {
            get { return m_Id; }
        }

        #endregion

        #region Constructors

        public PlatformRuntimeException(string message, Exception inner) : base(message, inner)
        {
        }

        // Constructor needed for serialization
        // when exception propagates from a remoting server to the client.
        protected PlatformRuntimeException(SerializationInfo info,
                                    StreamingContext context) : base(info, context)
        {
            if (info != null)
            {
                // Reads the same key that GetObjectData writes; a null or empty result leaves m_Id
                // at Guid.Empty.
                String serId = info.GetString("m_Id");
                if (!String.IsNullOrEmpty(serId))
                {
                    // new Guid throws FormatException if the stored text is not in a recognised
                    // Guid format.
                    m_Id = new Guid(serId);
                }
            }
        }

        #endregion

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // Must use the same key that the serialization constructor reads, otherwise the id is
            // lost on deserialization.
            info.AddValue("m_Id", m_Id);
        }
    }
}
