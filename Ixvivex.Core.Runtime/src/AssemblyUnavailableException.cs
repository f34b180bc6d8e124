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
    /// The exception that is thrown when an assembly required by the platform is not available.
    /// </summary>
    [Serializable]
    [Stable]
    public sealed class AssemblyUnavailableException : PlatformRuntimeException
    {
        /// <summary>
        /// Stays null after the parameterless constructor; Name reports that case as an empty
        /// string.
        /// </summary>
        readonly string m_Name;

        /// <summary>
        /// Initializes a new instance of the <see cref="AssemblyUnavailableException"/> class.
        /// </summary>
        public AssemblyUnavailableException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AssemblyUnavailableException"/> class with a specified 
        /// assembly name.
        /// </summary>
        /// <param name="assemblyName">The name of the unavailable assembly.</param>
        public AssemblyUnavailableException(string assemblyName)
            : base(GetMessage(assemblyName))
        {
            // Kept exactly as passed, including null; the message above was built from the same
            // value.
            m_Name = assemblyName;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AssemblyUnavailableException"/> class with a specified 
        /// assembly name., and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="assemblyName">The name of the unavailable assembly.</param>
        /// <param name="inner">The exception that is the cause of the current exception.</param>
        public AssemblyUnavailableException(string assemblyName, Exception inner)
            : base(GetMessage(assemblyName), inner)
        {
            m_Name = assemblyName;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AssemblyUnavailableException"/> class with serialized data.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo"/> that holds the serialized object data about 
        /// the exception being thrown.</param>
        /// <param name="context">The <see cref="StreamingContext"/> that contains contextual information about 
        /// the source or destination.</param>
        AssemblyUnavailableException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            m_Name = info.GetString("Name");
        }

        /// <summary>
        /// Gets the exception message.
        /// </summary>
        /// <param name="assemblyName">The name of the unavailable assembly.</param>
        /// <returns>The exception message.</returns>
        static string GetMessage(string assemblyName)
        {
            // The invariant culture keeps the message text independent of the current thread
            // culture; a null name leaves the placeholder empty.
            return string.Format(CultureInfo.InvariantCulture, ExceptionMessages.AssemblyUnavailable, assemblyName);
        }

        /// <summary>
        /// Sets the <see cref="SerializationInfo"/> with information about this exception.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo"/> that holds the serialized object data about 
        /// this exception.</param>
        /// <param name="context">The <see cref="StreamingContext"/> that contains contextual information about 
        /// the source or destination.</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Base data is written first, then the name under the key "Name", read through the
            // property so the stored value is never null.
            base.GetObjectData(info, context);
            info.AddValue("Name", Name);
        }

        /// <summary>
        /// Gets the name of the unavailable assembly.
        /// </summary>
        /// <value>The name of the unavailable assembly.</value>
        public string Name
        {
            // Never returns null, so callers can format or compare the name without a null check.
            get { return m_Name ?? string.Empty; }
        }
    }
}
