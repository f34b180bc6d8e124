using System;
using System.Runtime.Serialization;

namespace Ixvivex.Core.Runtime.Expressions
{
    /// <summary>
    /// Represents an error that occurred during the expression evaluation.
    /// </summary>
    [Serializable]
    public class ExpressionEvaluationException : Exception
    {
        /// <summary>
        /// Creates a new instance of the exception. 
        /// </summary>
        public ExpressionEvaluationException()
        {
        }

        /// <summary>
        /// Creates a new instance of the exception with a given error message. 
        /// </summary>
        /// <param name="message">
        /// Error message.
        /// </param>
        public ExpressionEvaluationException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Creates a new instance of the exception with a given error message and inner exception. 
        /// </summary>
        /// <param name="message">
        /// Error message.
        /// </param>
        /// <param name="inner">
        /// Inner exception.
        /// </param>
        public ExpressionEvaluationException(string message, Exception inner)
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
        protected ExpressionEvaluationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Represents the nesting level on which the exception occured.
        /// </summary>
        public int NestingLevel { get; private set; }

        /// <summary>
        /// Adds an expression that threw this exception to an exception stack,
        /// with a proper annotation about the level of nesting.
        /// </summary>
        /// <param name="expression">
        /// Errorenous expression to add.
        /// </param>
        public void AddToExpressionStack(IExpression expression)
        {
            // Keys in Data are the ints 0, 1, 2... in the order the exception passes outward; a
            // repeated level overwrites.
            Data[NestingLevel] = expression.ToString();
            // NestingLevel is not restored by the deserialization constructor, so a deserialized
            // exception starts again at 0.
            ++NestingLevel;
        }
    }
}
