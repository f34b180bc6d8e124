namespace Ixvivex.Core.Runtime.Expressions
{
    /// <summary>
    /// The result of evaluating an expression.
    /// </summary>
    public interface IEvaluationResult
    {
        EvaluationResultValue Value { get; }
    }
}
