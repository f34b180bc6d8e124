/*
 * Variable-changing expression that takes its value from the context variable named by Variable.
 */
using Ixvivex.Core.Runtime.Expressions;

namespace Ixvivex.Core.Runtime.Internal.Expressions.Operators
{
  sealed class WithExpression : VariableChangingExpression
  {
    public WithExpression()
    {
    }

    protected override bool TryGetVariableValue(IEvaluationContext context, out object value)
    {
      return context.TryGetVariable(this.Variable, out value);
    }

    public override void CollectExpressionInfo(ExpressionInformation info)
    {
      // The base information is gathered separately. If anything in it read the default variable,
      // the outer info records a read of Variable instead, because inside this expression the
      // default variable is that variable's value. All other information is merged as it is.
      ExpressionInformation internalInfo = new ExpressionInformation();
      base.CollectExpressionInfo(internalInfo);
      if (internalInfo.WasDefaultVariableAccessed())
      {
        info.AddVariableNameAccess(this.Variable);
      }
      info.MergeExceptDefaultVariable(internalInfo);
    }

    protected override IExpression CreateInstance()
    {
        return new WithExpression();
    }
  }
}
