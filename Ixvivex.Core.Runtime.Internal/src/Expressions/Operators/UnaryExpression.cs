/*
 * Base for expressions with a single operand. It holds the term, refuses evaluation while no term
 * is assigned and leaves the actual evaluation to EvaluateTerm in subclasses. Expression
 * information comes from the term, and a clone shares the same term object instead of a copy of
 * it.
 */
using Ixvivex.Core.Runtime.Expressions;
using System;

namespace Ixvivex.Core.Runtime.Internal.Expressions.Operators
{
    abstract class UnaryExpression : Expression
    {
        IExpression m_Term;

        public IExpression Term
        {
            get
            {
                return this.m_Term;
            }
            set
            {
                if (null == value)
                {
                    throw new ArgumentNullException("value", "Term cannot be null.");
                }
                this.m_Term = value;
            }
        }

        protected override IEvaluationResult EvaluateCore(IEvaluationContext context)
        {
            // The setter rejects null, so only an instance whose term was never set reaches this
            // exception.
            if (null == this.Term)
            {
                throw new InvalidOperationException("Cannot evaluate expression (term is unassigned).");
            }

            return this.EvaluateTerm(context);
        }

        /// <summary>
        /// Called only after the term is known to be assigned.
        /// </summary>
        protected abstract IEvaluationResult EvaluateTerm(IEvaluationContext context);

        public override void CollectExpressionInfo(ExpressionInformation info)
        {
            this.m_Term.CollectExpressionInfo(info);
        }

        protected override void CloneProperties(IExpression clone)
        {
            base.CloneProperties(clone);
            // we don't go deep
            ((UnaryExpression)(clone)).m_Term = this.m_Term;
        }
    }
}
