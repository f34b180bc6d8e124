using System;

namespace Ixvivex.Core.Runtime.Expressions
{
    /// <summary>
    /// Resolves type names used in expressions.
    /// </summary>
    public interface ITypeResolver
    {
        Type Resolve(string typeName);

        bool TryResolve(string typeName, out Type type);
    }
}
