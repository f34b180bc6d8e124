/*
 * Base for expressions that hold an ordered list of sub-expressions and combine their results.
 * Derived classes fill the list with AddTerm or AddTerms and call EvaluateTermsWithAnd or
 * EvaluateTermsWithOr from their own evaluation. Both apply three-valued logic with
 * short-circuiting, and CollectExpressionInfo gathers the info of every term.
 */
using System;
using System.Collections.Generic;
using Ixvivex.Core.Runtime.Expressions;
namespace Ixvivex.Core.Runtime.Internal.Expressions.Operators
{
    internal abstract class MultiArityExpression : Expression
    {
        private readonly List<IExpression> m_Terms = new List<IExpression>();
        protected MultiArityExpression()
        {
        }
        /// <summary>
        /// Returns a new array on each call, so callers, including the evaluation loops, work on a
        /// snapshot and cannot change the list through it.
        /// </summary>
        public IExpression[] Terms
        {
            get
            {
                return m_Terms.ToArray();
            }
        }
        /// <summary>
        /// The clone's list receives the same term objects, not copies, so a term changed later is
        /// seen by both expressions.
        /// </summary>
        protected override void CloneProperties(IExpression clone)
        {
            base.CloneProperties(clone);
            ((MultiArityExpression)clone).m_Terms.AddRange(m_Terms);
        }
        public void AddTerm(IExpression term)
        {
			if(term == null) {
				throw new ArgumentNullException("term");
			}
            // Duplicates are allowed, and the order of addition is the order of evaluation.
            m_Terms.Add(term);
        }
        public void AddTerms(IEnumerable<IExpression> terms)
        {
            if (terms == null)
            {
                throw new ArgumentNullException("terms");
            }
            m_Terms.AddRange(terms);
        }
        public void ClearTerms()
        {
            m_Terms.Clear();
        }
        public bool Contains(IExpression term)
        {
            return m_Terms.Contains(term);
        }
        public void CopyTermsTo(IExpression[] array, int arrayIndex)
        {
            if (array == null)
            {
                throw new ArgumentNullException("array");
            }
            m_Terms.CopyTo(array, arrayIndex);
        }
        /// <summary>
        /// Removes only the first term equal to term and returns false when none matches.
        /// </summary>
        public bool RemoveTerms(IExpression term)
        {
			if(term == null) {
				throw new ArgumentNullException("term");
			}
            return m_Terms.Remove(term);
        }
        public int TermCount
        {
            get
            {
                return m_Terms.Count;
            }
        }
        /// <summary>
        /// False from any term returns False at once, even after an Undefined; otherwise a single
        /// Undefined makes the result Undefined. Examples: [True, Undefined] gives Undefined,
        /// [Undefined, False] gives False, and no terms gives True.
        /// </summary>
        protected IEvaluationResult EvaluateTermsWithAnd(IEvaluationContext context)
        {
            IEvaluationResult result = EvaluationResult.True;
            foreach (IExpression expression in Terms)
            {
                IEvaluationResult termResult = expression.Evaluate(context);
                if (termResult.Value == EvaluationResultValue.False)
                {
                    return EvaluationResult.False;
                }
                if (termResult.Value == EvaluationResultValue.Undefined)
                {
                    result = EvaluationResult.Undefined;
                }
            }
            return result;
        }

        /// <summary>
        /// Mirror of the And rule: True from any term returns True at once, otherwise a single
        /// Undefined gives Undefined. For example, [Undefined, True] gives True, and no terms gives
        /// False.
        /// </summary>
        protected IEvaluationResult EvaluateTermsWithOr(IEvaluationContext context)
        {
            IEvaluationResult result = EvaluationResult.False;
            foreach (IExpression expression in Terms)
            {
                IEvaluationResult termResult = expression.Evaluate(context);
                if (termResult.Value == EvaluationResultValue.Undefined)
                {
                    result = EvaluationResult.Undefined;
                }
                if (termResult.Value == EvaluationResultValue.True)
                {
                    return EvaluationResult.True;
                }
            }
            return result;
        }
        public override void CollectExpressionInfo(ExpressionInformation info)
        {
            if (m_Terms == null) {
                return;
            }
            foreach (IExpression expression in m_Terms) {
                expression.CollectExpressionInfo(info);
            }
        }
    }
}
