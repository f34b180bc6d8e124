using System;

namespace Ixvivex.Core.Runtime.Expressions
{
    /// <summary>
    /// A reference to an expression with a constant result.
    /// Useful as a placeholder or null obejct.
    /// </summary>
    public abstract class AlwaysReference : IEvaluationReference
    {
        /// <summary>
        /// Checks the context and tags evaluation errors the same way as Expression.Evaluate.
        /// </summary>
        internal abstract class InnerExpression : IExpression
        {

            public IEvaluationResult Evaluate(IEvaluationContext context)
            {
                // The context is checked before EvaluateCore runs, so implementations never see
                // null.
                if (context == null)
                {
                    throw new ArgumentNullException("context", "Cannot evaluate expression ('context' parameter is unassigned).");
                }

                try
                {
                    return EvaluateCore(context);
                }
                catch (ExpressionEvaluationException ex)
                {
                    // Records this expression at the current nesting level and rethrows while
                    // keeping the stack trace.
                    ex.AddToExpressionStack(this);
                    throw;
                }                
            }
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
            /// Allows the object to collect expression information
            /// for evaluation optimizations.
            /// </summary>
            /// <param name="info">
            /// Information container to add expression information to.
            /// </param>
            public abstract void CollectExpressionInfo(ExpressionInformation info);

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
                // Gives each call its own info instance, so the result can be modified safely.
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
            public abstract IExpression Clone();
        }

        /// <summary>
        /// Notifies this object that the context has changed.
        /// </summary>
        /// <returns>
        /// The current <see cref="IEvaluationReference"/> to be able to chain different operations on it.
        /// </returns>
        public IEvaluationReference ContextChanged()
        {
            // The result is constant, so a change notification is ignored and no event is raised.
            return this;
        }

        /// <summary>
        /// Evaluates the expression in this object by the given context. 
        /// </summary>
        /// <param name="context">
        /// Evaluation context entering the evaluation.
        /// </param>
        /// <returns>
        /// The current <see cref="IEvaluationReference"/> to be able to chain different operations on it.
        /// </returns>
        public IEvaluationReference Evaluate(IEvaluationContext context)
        {
            // Recomputed on every call; the context reaches the expression unenriched.
            Result = Expression.Evaluate(context);
            return this;
        }

        /// <summary>
        /// Allows the object to collect expression information
        /// for evaluation optimizations
        /// </summary>
        /// <returns>
        /// A collection of found expression traits.
        /// </returns>
        public ExpressionInformation CollectExpressionInfo()
        {
            return Expression.ComputeExpressionInfo();
        }

        /// <summary>
        /// Indicates whether the context has changed since the last evaluation.
        /// </summary>
        public bool ContextHasChanged
        {
            // Always false, since the constant result cannot go stale.
            get { return false; }
        }

        /// <summary>
        /// Event that is fired in case the context has changed.
        /// </summary>
        public event EventHandler EvaluationContextChanged;

        /// <summary>
        /// The inner expression to evaluate.
        /// </summary>
        public IExpression Expression { get; protected set; }

        /// <summary>
        /// Result of the evaluation.
        /// </summary>
        public IEvaluationResult Result { get; protected set; }
    }
}
