#region Using Directives

using System;
using System.Globalization;
using System.Runtime.Serialization;
using Ixvivex.Core.Runtime.CodeAnalysis;
using Ixvivex.Core.Runtime.Resources;

#endregion

namespace Ixvivex.Core.Runtime
{
    /// <summary>
    /// The exception that is thrown when an error occurs while locating a component at runtime.
    /// </summary>
    [Serializable]
    [Stable]
    public sealed class ComponentLookupException : PlatformRuntimeException
    {
        /// <summary>
        /// Stays null after the parameterless constructor; ComponentId reports that case as an
        /// empty string.
        /// </summary>
        readonly string m_ComponentId;

        /// <summary>
        /// Initializes a new instance of the <see cref="ComponentLookupException"/> class.
        /// </summary>
        public ComponentLookupException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ComponentLookupException"/> class with a specified 
        /// component id.
        /// </summary>
        /// <param name="componentId">The id of the component that could not be located.</param>
        public ComponentLookupException(string componentId)
            : base(GetMessage(componentId))
        {
            // Kept exactly as passed, including null; the message above was built from the same
            // value.
            m_ComponentId = componentId;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ComponentLookupException"/> class with a specified 
        /// component id, and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="componentId">The id of the component that could not be located.</param>
        /// <param name="inner">The exception that is the cause of the current exception.</param>
        public ComponentLookupException(string componentId, Exception inner)
            : base(GetMessage(componentId), inner)
        {
            m_ComponentId = componentId;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ComponentLookupException"/> class with serialized data.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo"/> that holds the serialized object data about 
        /// the exception being thrown.</param>
        /// <param name="context">The <see cref="StreamingContext"/> that contains contextual information about 
        /// the source or destination.</param>
        ComponentLookupException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Gets the exception message.
        /// </summary>
        /// <param name="componentId">The id of the component that could not be located.</param>
        /// <returns>The exception message.</returns>
        static string GetMessage(string componentId)
        {
            // The invariant culture keeps the message independent of the current thread culture; a
            // null id leaves the placeholder empty.
            return string.Format(CultureInfo.InvariantCulture, ExceptionMessages.ComponentNotFound, componentId);
        }

        /// <summary>
        /// Sets the <see cref="SerializationInfo"/> with information about this exception.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo"/> that holds the serialized object data about 
        /// the exception being thrown.</param>
        /// <param name="context">The <see cref="StreamingContext"/> that contains contextual information about 
        /// the source or destination.</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Base data is written first, then the id under the key "ComponentId", read through
            // the property so the stored value is never null.
            base.GetObjectData(info, context);
            info.AddValue("ComponentId", ComponentId);
        }

        /// <summary>
        /// Gets the id of the component that could not be located.
        /// </summary>
        public string ComponentId
        {
            // Never returns null, so callers can use the id in messages or comparisons without a
            // null check.
            get { return m_ComponentId ?? string.Empty; }
        }
    }
}
