using System;

namespace Ixvivex.Core.Runtime.Expressions
{
    /// <summary>
    /// Base for all expressions.
    /// </summary>
    public abstract class Expression : IExpression
    {
        /// <summary>
        /// Allows the object to collect expression information
        /// for evaluation optimizations
        /// </summary>
        /// <param name="info">
        /// Information container to add expression information to. 
        /// </param>
		public abstract void CollectExpressionInfo(ExpressionInformation info);

        /// <summary>
        /// Evaluation function.
        /// </summary>
        /// <param name="context">
        /// Context of the evaluation. 
        /// </param>
        /// <returns>
        /// Result of the evaluation.
        /// </returns>
		protected abstract IEvaluationResult EvaluateCore(IEvaluationContext context);

        /// <summary>
        /// Creates an instance of the object. 
        /// </summary>
        /// <returns>
        /// An instance of the object.
        /// </returns>
        protected abstract IExpression CreateInstance();

        /// <summary>
        /// Evaluates the expression by a given context.
        /// </summary>
        /// <param name="context">
        /// The context in which to evaluate the expression. 
        /// </param>
        /// <returns>
        /// The result of the evaluation.
        /// </returns>
		public IEvaluationResult Evaluate(IEvaluationContext context)
        {
            if (context == null)
            {
                // The null check happens once here, so EvaluateCore implementations can assume a
                // context.
                throw new ArgumentNullException("context", "Cannot evaluate expression ('context' parameter is unassigned).");
            }

            try
            {
                return EvaluateCore(context);
            }
            catch (ExpressionEvaluationException ex)
            {
                // Each enclosing expression adds itself as the exception travels up, innermost
                // first, e.g. levels 0 and 1 for a child and its parent.
                ex.AddToExpressionStack(this);
                throw;
            }
        }

        /// <summary>
        /// Creates and returns the traits of this expression, including
        /// properties such as whether the default variable was accessed,
        /// system variables were accessed and a full list of accessed
        /// variables. This is a heavyweight operation.
        /// </summary>
        /// <returns>
        /// The <see cref="ExpressionInformation"/> for this expression.
        /// </returns>
        public ExpressionInformation ComputeExpressionInfo()
        {
            var info = new ExpressionInformation();
            CollectExpressionInfo(info);
            return info;
        }

        /// <summary>
        /// Clones the expression.
        /// </summary>
        /// <returns>
        /// A cloned instance of the expression.
        /// </returns>
        public IExpression Clone()
        {
            // A subclass supplies a bare instance through CreateInstance and copies its own state
            // by overriding CloneProperties.
            var clone = CreateInstance();
            CloneProperties(clone);
            return clone;
        }

        /// <summary>
        /// Clones the parameters of this instance to the clone.
        /// </summary>
        /// <param name="clone">
        /// Instance to clone to.
        /// </param>
        protected virtual void CloneProperties(IExpression clone)
        {
        }

    }
}
