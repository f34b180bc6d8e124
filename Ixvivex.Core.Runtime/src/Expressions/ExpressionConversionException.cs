using System;
using System.Runtime.Serialization;

namespace Ixvivex.Core.Runtime.Expressions
{
    /// <summary>
    /// Represents an expression conversion error.
    /// </summary>
    [Serializable]
    public class ExpressionConversionException : Exception
	{
		/// <summary>
		/// Default public constructor.
		/// </summary>
		public ExpressionConversionException()
		{
		}

        /// <summary>
        /// Constructor with an error message.
        /// </summary>
        /// <param name="message">
        /// Error message.
        /// </param>
		public ExpressionConversionException(string message)
			: base(message)
		{
		}

        /// <summary>
        /// Constructor with an error message and culprit exception.
        /// </summary>
        /// <param name="message">
        /// Error message.
        /// </param>
        /// <param name="inner">
        /// Culprit exception.
        /// </param>
        public ExpressionConversionException(string message, Exception inner)
			: base(message, inner)
		{
		}

		/// <summary>
		/// Deserialization constructor.
		/// </summary>
		/// <param name="info">
		/// Serialization info.
		/// </param>
		/// <param name="context">
		/// Serialization context.
		/// </param>
		protected ExpressionConversionException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
