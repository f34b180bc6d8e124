using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;
using Ixvivex.Core.Runtime.CodeAnalysis;
using Ixvivex.Core.Runtime.Resources;


namespace Ixvivex.Core.Runtime {
    /// <summary>
    /// Signals a string argument that is null or empty. The message comes from the resource text
    /// with the parameter name filled in.
    /// </summary>
    [ Stable ]
    [ Serializable ]
    public sealed class StringArgumentException : ArgumentException {
        /// <summary>
        /// Initializes a new instance of the <see cref="StringArgumentException" /> class with
        /// a reference to the object that is the cause of this exception.
        /// </summary>
        public StringArgumentException() {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StringArgumentException" /> class with a
        /// specified name of the object that is the cause of this exception.
        /// </summary>
        /// <remarks>
        /// The error message that explains the reason for the exception will only be the
        /// standard error message. It is adviced to always provide a non-null
        /// <paramref name="parameterName" />.
        /// </remarks>
        /// <param name="parameterName">The name of the parameter that caused the current exception.</param>
        public StringArgumentException( string parameterName )
            : base( GetMessage( parameterName ), parameterName ) {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StringArgumentException" /> class with
        /// a specified error message and the name of the object that is the cause of this
        /// exception.
        /// </summary>
        /// <remarks>
        /// The error message that explains the reason for the exception will only be the
        /// standard error message. It is adviced to always provide a non-null
        /// <paramref name="parameterName" />.
        /// </remarks>
        /// <param name="parameterName">The name of the parameter that caused the current exception.</param>
        /// <param name="inner">The exception that is the cause of the current exception.</param>
        public StringArgumentException( string parameterName, Exception inner )
            : base( GetMessage( parameterName ), parameterName, inner ) {
        }

        /// <summary>
        /// Used when deserializing the exception; the base class restores message and parameter
        /// name.
        /// </summary>
        private StringArgumentException( SerializationInfo info, StreamingContext context )
            : base( info, context ) {
        }


        /// <summary>
        /// Static so it can be called in the base constructor arguments before the instance exists.
        /// A null name formats as an empty string.
        /// </summary>
        private static string GetMessage( string parameterName ) {
            return string.Format( CultureInfo.InvariantCulture, ExceptionMessages.StringArgumentNullOrEmpty, parameterName );
        }
    }
}
