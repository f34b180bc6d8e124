namespace Ixvivex.Core.Runtime.Expressions
{
    /// <summary>
    /// Specifies a variable to resolve: its name, arguments and the evaluation context.
    /// </summary>
    public interface IVariableResolveSpecification
    {
        string Name { get; }

        string Arguments { get; }

        IEvaluationContext Context { get; }
    }
}
