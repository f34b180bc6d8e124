namespace Ixvivex.Core.Runtime.Expressions
{
    /// <summary>
    /// The value of an evaluated expression.
    /// </summary>
    public enum EvaluationResultValue
    {
        False,
        True,
        Undefined
    }
}
