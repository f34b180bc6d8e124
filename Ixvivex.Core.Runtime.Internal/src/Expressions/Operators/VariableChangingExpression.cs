/*
 * Base for expressions that evaluate their terms against the value of one named variable. A
 * subclass looks that value up through TryGetVariableValue. The terms are then evaluated in a
 * child context whose default variable is that value, and their results are combined with And or
 * Or. A missing variable, or any operator other than And and Or, raises
 * ExpressionEvaluationException.
 */
using Ixvivex.Core.Runtime.Expressions;
using System;

namespace Ixvivex.Core.Runtime.Internal.Expressions.Operators
{
  abstract class VariableChangingExpression : MultiArityWithOperatorExpression
  {
    string m_Variable;

    public string Variable
    {
      get
      {
        return this.m_Variable;
      }

      set
      {
        if (null == value)
        {
          throw new ArgumentNullException("value");
        }

        if (string.Empty == value)
        {
          throw new ArgumentException("value");
        }

        this.m_Variable = value;
      }
    }

    protected override IEvaluationResult EvaluateCore(IEvaluationContext context)
    {
      // The setter rejects null and empty values, so this exception is raised only when Variable
      // was never set.
      if (string.IsNullOrEmpty(this.m_Variable))
      {
        throw new InvalidOperationException("Cannot evaluate expression (Variable is null or empty).");
      }
      object value;
      if (this.TryGetVariableValue(context, out value))
      {
        // The child context carries the looked-up value as its default variable, so the terms read
        // that value as their default.
        var newContext = new EvaluationContext(context);
        newContext.DefaultVariable = value;
        switch (this.Operator)
        {
          case MultiArityOperator.And:
            return this.EvaluateTermsWithAnd(newContext);
          case MultiArityOperator.Or:
            return this.EvaluateTermsWithOr(newContext);
          default:
            throw new ExpressionEvaluationException(string.Format("Cannot evaluate expression ('{0}' represents an unexpected operator).", new object[] { this.Operator }));
        }
      }
      else
      {
        throw new ExpressionEvaluationException(string.Format("Cannot evaluate expression (Variable {0} does not exist).", new object[] { this.Variable }));
      }
    }

    protected override void CloneProperties(IExpression clone)
    {
        base.CloneProperties(clone);
        // we don't go deep
        ((VariableChangingExpression)clone).m_Variable = m_Variable;
    }

    /// <summary>
    /// Returning false makes EvaluateCore throw the "does not exist" exception.
    /// </summary>
    protected abstract bool TryGetVariableValue(IEvaluationContext context, out object value);
  }
}
