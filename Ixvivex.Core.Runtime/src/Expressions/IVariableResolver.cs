namespace Ixvivex.Core.Runtime.Expressions
{
    /// <summary>
    /// Resolves variables not stored in an evaluation context.
    /// </summary>
    public interface IVariableResolver
    {
        bool TryResolve(IVariableResolveSpecification specification, out object value);
    }
}
