using System;

namespace Ixvivex.Core.Runtime.Expressions
{
    /// <summary>
    /// A reference to an evaluated expression.
    /// </summary>
    public class EvaluationReference : IEvaluationReference, IDisposable
    {

        // Track whether Dispose has been called.
        private bool m_Disposed;


        private readonly IExpressionEvaluationService m_ExpressionEvaluationService;


        /// <summary>
        /// Constructor with expression and evaluation service.
        /// </summary>
        /// <param name="expression">
        /// Expression to evaluate.
        /// </param>
        /// <param name="expressionEvaluationService">
        /// Evaluation service.
        /// </param>
        public EvaluationReference(IExpression expression,
                                   IExpressionEvaluationService expressionEvaluationService)
        {
            if (expression == null)
            {
                throw new ArgumentNullException("expression");
            }
            Expression = expression;
            // Starts out marked as changed, so a fresh reference counts as needing evaluation.
            ContextHasChanged = true;
            m_ExpressionEvaluationService = expressionEvaluationService;
        }

        /// <summary>
        /// Result of the evaluation.
        /// </summary>
        public IEvaluationResult Result { get; set; }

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
            // A null service throws here on the first evaluation, because the constructor checks
            // only the expression.
            var enrichedContext = m_ExpressionEvaluationService.EnrichEvaluationContext(context);
            Result = Expression.Evaluate(enrichedContext);
            // Cleared only after a successful evaluation; if Evaluate throws, the flag and the
            // previous Result stay as they were.
            ContextHasChanged = false;
            return this;
        }

        /// <summary>
        /// The inner expression to evaluate.
        /// </summary>
        public IExpression Expression { get; set; }

        /// <summary>
        /// Notifies this object that the context has changed.
        /// </summary>
        /// <returns>
        /// The current <see cref="IEvaluationReference"/> to be able to chain different operations on it.
        /// </returns>
        public IEvaluationReference ContextChanged()
        {
            OnContextChanged();
            return this;
        }

        /// <summary>
        /// Indicates whether the context has changed since the last evaluation.
        /// </summary>
        public bool ContextHasChanged { get; private set; }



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
        /// Event that is fired in case the context has changed.
        /// </summary>
        public event EventHandler EvaluationContextChanged;

        /// <summary>
        /// Raises <see cref="EvaluationContextChanged"/> in case it was subscribed to.
        /// </summary>
        private void OnContextChanged()
        {
            // Handlers run before the flag is set, so during the event ContextHasChanged still
            // shows its previous value.
            if (EvaluationContextChanged != null)
            {
                EvaluationContextChanged(this, new EventArgs());
            }

            // The flag is set even when nobody is subscribed.
            ContextHasChanged = true;
        }

        /// <summary>
        /// Gets a reference to an <see cref="EvaluationResult.True"/> result.
        /// </summary>
        public static IEvaluationReference GetAlwaysTrueReference()
        {
            // A new instance on every call, not a shared one.
            return new AlwaysTrueReference();
        }

        #region Dispose Code



        /// <summary>
        /// Use C# destructor syntax for finalization code.
        /// </summary>
        ~EvaluationReference()
        {
            DisposeObject(false);
        }

        /// <summary>
        /// Implement IDisposable.
        /// Do not make this method virtual.
        /// A derived class should not be able to override this method.
        /// </summary>
        public void Dispose()
        {
            DisposeObject(true);
            // Skips the finalizer once disposed explicitly.
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Marks the object as disposed.
        /// </summary>
        /// <param name="disposing">
        /// Dispose parameter.
        /// </param>
        private void DisposeObject(bool disposing)
        {
            // Makes repeated Dispose calls and a finalizer run after Dispose harmless; the only
            // effect is the flag.
            if (m_Disposed)
            {
                return;
            }

            m_Disposed = true;
        }

        #endregion
    }
}
